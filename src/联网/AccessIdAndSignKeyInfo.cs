/*
 * Holds what a networked client needs to sign and authorize requests: access id, signing key and
 * its type, tokens, an Authorization prefix, a serial number and a token expiry. Two pairs of
 * fields mirror each other. Setting the access id also sets cc and the reverse, and setting the
 * signing key also sets jwi and the reverse. Setters ignore null, so string fields stay non-null
 * except timeStamp, whose setter accepts anything. Reading the token checks the expiry and may
 * first call MainForm.getNewcc().
 */
using System;
namespace 联网
{
    /**
     * 访问ID(AccessId)及签名密钥(signKey)信息
     */
    public class AccessIdAndSignKeyInfo
    {
        // ~ Instance fields
        // --------------------------------------------------------

        private string accessId = ""; // 访问Id
        private string signKeyType = ""; // 签名密钥类型
        private string signKey = ""; // 签名密钥
        private string token = ""; // token,部分(左侧)访问Id不需要token
        private string ccToken = "";
        private string authorizationValuePrefix = ""; // Authorization头的值前缀
        private string cc = ""; // cc
        private string accessToken = "";
        private string idToken = "";
        private string serialNo = "";//序列号
        private string jwi = "";//签名密钥
        private string timeStamp = "";//缓存暗号

        /// <summary>
        /// Expiry in Unix seconds, compared with the current time in getToken; 0 means no expiry
        /// check is made.
        /// </summary>
        private Int64 exp;//token 有效期

        /// <summary>
        /// Leaves every string field empty and exp at 0.
        /// </summary>
        public AccessIdAndSignKeyInfo() { }

        /**
         * 
         * @param accessId
         * @param signKey
         */
        public AccessIdAndSignKeyInfo(string accessId, string signKey)
            : this()
        {
            // Null arguments keep the empty defaults; a non-null access id is copied into cc and a
            // non-null key into jwi, keeping both pairs in step.
            if (accessId != null)
            {
                this.accessId = accessId;
                this.cc = accessId;
            }
            if (signKey != null)
            {
                this.signKey = signKey;
                this.jwi = signKey;
            }
        }
        /// <summary>
        /// Unlike the two-argument constructor, this one does not copy into cc or jwi, so getCC and
        /// getJwi return empty until setCC, setAccessId, setJwi or setSignKey is called.
        /// </summary>
        public AccessIdAndSignKeyInfo(string accessId, string signKeyType, string signKey, string token, string authorizationValuePrefix)
            : this()
        {
            if (accessId != null) this.accessId = accessId;
            if (signKey != null) this.signKey = signKey;
            if (signKeyType != null) this.signKeyType = signKeyType;
            if (token != null) this.token = token;
            if (authorizationValuePrefix != null) this.authorizationValuePrefix = authorizationValuePrefix;
        }

        /**
         * @return the accessId
         */
        public string getAccessId()
        {
            return accessId;
        }

        /**
         * @param accessId
         *            the accessId to set
         */
        public void setAccessId(string accessId)
        {
            if (accessId != null)
            {
                this.accessId = accessId;
                this.cc = accessId;
            }
        }


        /**
         * @return the cc
         */
        public string getCC()
        {
            return cc;
        }

        /**
         * @param cc
         *            the cc to set
         */
        public void setCC(string cc)
        {
            if (cc != null)
            {
                this.cc = cc;
                this.accessId = cc;
            }
        }

        /**
         * @return the signKeyType ，标准类型："SHA-256"
         */
        public string getSignKeyType()
        {
            return signKeyType;
        }

        /**
         * @param signKeyType
         *            the signKeyType to set
         */
        public void setSignKeyType(string signKeyType)
        {
            if (signKeyType != null)
                this.signKeyType = signKeyType;
        }

        /**
         * @return the signKey，字符串形式
         */
        public string getSignKey()
        {
            return signKey;
        }

        /**
         * 
         * @param signKey
         *            the signKey to set
         */
        public void setSignKey(string signKey)
        {
            if (signKey != null)
            {
                this.signKey = signKey;
                this.jwi = signKey;
            }
        }
        /**
  * @return the jwi，字符串形式
  */

        public string getJwi()
        {
            return jwi;
        }

        /**
         * 
         * @param jwi
         *            the jwi to set
         */
        public void setJwi(string jwi)
        {
            if (jwi != null)
            {
                this.jwi = jwi;
                this.signKey = jwi;
            }
        }

        /**
         * @return the token
         */
        public string getToken()
        {
            // Current Unix time in seconds: ticks minus the ticks at the Unix epoch, over
            // 10,000,000 ticks per second.
            Int64 timeStampStart = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;
            // Example: exp=1000 and now=950 leave 50 seconds, under 60, so getNewcc runs before
            // the token is read; an exp already past gives a negative gap and also triggers it,
            // while exp=0 never does.
            if ((exp - timeStampStart) < 60 && exp != 0)
            {
                防盗编程器.MainForm.getNewcc();
            }
            // The field is read after the getNewcc call, so the caller receives whatever that call
            // left stored on this object.
            return token;
        }

        /**
         * @param token
         *            the token to set
         */
        public void setToken(string token)
        {
            if (token != null)
                this.token = token;
        }
        /**
 * @return the ccToken
 */
        public string getCcToken()
        {
            return ccToken;
        }

        /**
         * @param ccToken
         *            the ccToken to set
         */
        public void setCcToken(string ccToken)
        {
            if (ccToken != null)
                this.ccToken = ccToken;
        }

        /**
         * the authorizationValuePrefix, 如"Bearer " ，标准如："Bearer "
         * 
         * @return the authorizationValuePrefix
         */
        public string getAuthorizationValuePrefix()
        {
            return authorizationValuePrefix;
        }

        /**
         * @param authorizationValuePrefix
         *            the authorizationValuePrefix to set
         */
        public void setAuthorizationValuePrefix(string authorizationValuePrefix)
        {
            if (authorizationValuePrefix != null)
                this.authorizationValuePrefix = authorizationValuePrefix;
        }

        /**
         * @return the accssToken
         */
        public string getAccssToken()
        {
            // Returns the value stored by setAccessToken.
            return accessToken;
        }

        /**
         * @param accessToken
         *            the accessToken to set
         */
        public void setAccessToken(string accessToken)
        {
            if (accessToken != null)
                this.accessToken = accessToken;
        }

        /**
         * @return the idToken
         */
        public string getIdToken()
        {
            return idToken;
        }

        /**
         * @param idToken
         *            the idToken to set
         */
        public void setIdToken(string idToken)
        {
            if (idToken != null)
                this.idToken = idToken;
        }

        public Int64 getExp()
        {
            return exp;
        }

        public void setExp(Int64 exp)
        {
            // Any value is accepted, including 0, which turns off the renewal check in getToken.
            this.exp = exp;
        }

      

        public string getSerialNum()
        {
            // An empty serial number is reported as the fixed literal below, so this getter never
            // returns an empty string.
            if (("" == serialNo))
            {
                return "vciSn";
            }
            return serialNo;
        }



        public void setSerialNum(String serialNo)
        {

            if (serialNo != null)
            {
                this.serialNo = serialNo;
            }
        }
        public string getTimeStamp()
        {
            return timeStamp;
        }

        public void setTimeStamp(string timeStamp)
        {
            // Unlike the other setters there is no null check, so a null argument is stored and
            // later returned as null.
            this.timeStamp = timeStamp;
        }
    }
}

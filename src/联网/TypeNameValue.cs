/*
 * Immutable triple of type, name and value, set once by the constructor and read through getters.
 * DosHttpRequest and HttpRequest use it for form items and the request body. No argument is
 * checked, so any part may be null.
 */
namespace 联网
{
    /// <summary>
    /// 类型、名字、值 (表单项与请求体)
    /// </summary>
    public class TypeNameValue
    {
        private string type;
        private string name;
        private string value;

        public TypeNameValue(string type, string name, string value)
        {
            this.type = type;
            this.name = name;
            this.value = value;
        }

        public string getType()
        {
            return type;
        }

        public string getName()
        {
            return name;
        }

        public string getValue()
        {
            return value;
        }
    }
}

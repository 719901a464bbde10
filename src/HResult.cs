/*
 * Names COM-style result codes as int values: Ok and False are success codes, and the negative
 * members are failure HRESULTs, some written as signed decimals and others as unchecked casts of
 * their hex form.
 */
namespace 防盗编程器
{
    public enum HResult
    {
        /// <summary>该操作成功完成。</summary>
        Ok = 0,
        /// <summary>操作失败;并没有出现异常。</summary>
        False = 1,
        /// <summary>一个或多个参数无效。</summary>
        InvalidArguments = -2147024809,
        /// <summary>无法分配足够的内存来完成调用。</summary>
        OutOfMemory = -2147024882,
        /// <summary>此接口不受支持。</summary>
        NoInterface = -2147467262,
        /// <summary>出现未指定的故障。</summary>
        Fail = -2147467259,

        /// <summary>找不到元素。</summary>
        ElementNotFound = unchecked((int)0x80070490),
        /// <summary>找不到指定的类。</summary>
        TypeElementNotFound = unchecked((int)0x8002802B),
        /// <summary>该操作无效,因未对注册类对象引用。</summary>
        NoObject = unchecked((int)0x800401E5),
        /// <summary>操作已在通过 Win32 错误代码返回 ERROR_CANCELLED,通常因为用户取消某对话框时执行。</summary>
        Win32ErrorCanceled = 1223,
        /// <summary>操作已由用户。</summary>
        Canceled = unchecked((int)0x800704C7),
        /// <summary>请求的资源正在使用。</summary>
        ResourceInUse = unchecked((int)0x800700AA),
        /// <summary>请求的资源位于服务器上,无法访问。</summary>
        AccessDenied = unchecked((int)0x80030005)
    }
}

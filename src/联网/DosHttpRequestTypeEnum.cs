/*
 * Five request kinds, numbered 0 to 4 in the order declared.
 */
namespace 联网
{
    public enum DosHttpRequestTypeEnum
    {
        DosUrlWebView = 0,

        DosUrlOnly = 1,

        DosUrlJava = 2,

        DosFormPost = 3,

        DosBodyPost = 4
    }
}

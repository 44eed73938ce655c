/*
 * Enumerates five social platforms, numbered 0 (QQ) to 4 (Twitter).
 */
namespace XQPlugins
{
    public enum SocialType
    {
        QQ,
        Wechat,
        Sina,
        Facebook,
        Twitter,
    }
}

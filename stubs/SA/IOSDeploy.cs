// Stand-in for the types of Stan's Assets "IOS Deploy" editor add-on that the game's deploy settings name.
namespace SA.IOSDeploy
{
    public enum FlagType { }
    public enum iOSLibrary { }
    public class Variable { }
    public static class ISD_LibHandler
    {
        public static string stringValueOf(iOSLibrary lib) { return lib.ToString(); }
    }
}

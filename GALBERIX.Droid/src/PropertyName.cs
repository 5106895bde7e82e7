/*
 * Shared string constants, each equal to its own member name, for naming view properties as text.
 */
namespace GALBERIX.Droid
{
    public static class PropertyName
    {
        public const string ImageResource = "ImageResource";
        public const string Command = "Command";
        public const string CommandParameter = "CommandParameter";
        public const string TextColor = "TextColor";
        public const string TextStyle = "TextStyle";
    }
}

namespace GALBERIX.Core.ModelExtensions
{
    public static class ScreenIdentifierExtension
    {
        /// <summary>
        /// The screens of the game itself, shown with the menu and resource bar; the sign-in screens
        /// (login, registration, quick start, country choice) are not.
        /// </summary>
        public static bool IsGameScreen(this GALBERIX.Core.ScreenIdentifier screen)
        {
            return screen >= GALBERIX.Core.ScreenIdentifier.Club;
        }
    }
}

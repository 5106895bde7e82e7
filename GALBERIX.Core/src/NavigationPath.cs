namespace GALBERIX.Core
{
    /// <summary>
    /// Where a tutorial step takes place: the menu item, its tab and an opened submenu.
    /// </summary>
    public class NavigationPath
    {
        public MenuItemIdentifier MenuId { get; set; }

        public int TabIndex { get; set; }

        public SubmenuIdentifier SubmenuId { get; set; }

        public static NavigationPath FromTutorialStep(TutorialStep tutorialStep)
        {
            return new NavigationPath
            {
                MenuId = tutorialStep.MenuID,
                TabIndex = tutorialStep.TabIndex,
                SubmenuId = tutorialStep.SubmenuID
            };
        }
    }
}

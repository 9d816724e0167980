namespace FTM.UI.Common
{
    /// <summary>
    /// The help topics of the workspaces' views.
    /// </summary>
    public static class HelpReferenceUtility
    {
        public enum GenericHelpContexts
        {
            PlanView
        }

        public static string GetHelpContext(GenericHelpContexts context)
        {
            switch (context)
            {
                case GenericHelpContexts.PlanView:
                    return @"z_CS_Help\the_plan_workspace.htm";
            }
            return null;
        }
    }
}

namespace ScriptEditor.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("ScriptEditor.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Dock_Grip { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Dock_Grip"); } }
        internal static System.Drawing.Bitmap Dock_Grip2 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Dock_Grip2"); } }
        internal static System.Drawing.Bitmap StepIntoNextStatement { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("StepIntoNextStatement"); } }
        internal static System.Drawing.Bitmap StepToNextBreakPoint { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("StepToNextBreakPoint"); } }
        internal static System.Drawing.Bitmap RunToEndOfFile { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RunToEndOfFile"); } }
    }
}

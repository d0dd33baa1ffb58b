namespace ZalvaVio.Properties
{
    /// <summary>The control's resources; pccad is the title logo (a blank placeholder image).</summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("ZalvaVio.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap pccad
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pccad"); }
        }
    }
}

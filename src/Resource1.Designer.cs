namespace ReplayTrace
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource1
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource1()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ReplayTrace.Resource1", typeof(Resource1).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Copyright
        {
            get
            {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }

        internal static string ErrorOutputFileNotFound
        {
            get
            {
                return ResourceManager.GetString("ErrorOutputFileNotFound", resourceCulture);
            }
        }

        internal static string ErrorStartReplay
        {
            get
            {
                return ResourceManager.GetString("ErrorStartReplay", resourceCulture);
            }
        }

        internal static string FileNotFound
        {
            get
            {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }

        internal static string ReplayOutputFile
        {
            get
            {
                return ResourceManager.GetString("ReplayOutputFile", resourceCulture);
            }
        }

        internal static string ReplayResult
        {
            get
            {
                return ResourceManager.GetString("ReplayResult", resourceCulture);
            }
        }

        internal static string Usage1
        {
            get
            {
                return ResourceManager.GetString("Usage1", resourceCulture);
            }
        }

        internal static string Usage2
        {
            get
            {
                return ResourceManager.GetString("Usage2", resourceCulture);
            }
        }

        internal static string Usage3
        {
            get
            {
                return ResourceManager.GetString("Usage3", resourceCulture);
            }
        }

        internal static string Usage4
        {
            get
            {
                return ResourceManager.GetString("Usage4", resourceCulture);
            }
        }
    }
}

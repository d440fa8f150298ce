namespace OnlineInstaller {


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ImagesResources {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("OnlineInstaller.ImagesResources", typeof(ImagesResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Next {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Next")));
            }
        }

        internal static System.Drawing.Bitmap OverNext {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OverNext")));
            }
        }

        internal static System.Drawing.Bitmap ProductIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProductIcon")));
            }
        }

        internal static System.Drawing.Bitmap ArrowDown {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ArrowDown")));
            }
        }

        internal static System.Drawing.Bitmap Border_1_1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Border_1_1")));
            }
        }

        internal static System.Drawing.Bitmap Border_1_2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Border_1_2")));
            }
        }

        internal static System.Drawing.Bitmap Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Checked")));
            }
        }

        internal static System.Drawing.Bitmap NotChecked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NotChecked")));
            }
        }

        internal static System.Drawing.Bitmap Border_2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Border_2")));
            }
        }

        internal static System.Drawing.Bitmap Scroll {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Scroll")));
            }
        }

        internal static System.Drawing.Bitmap Browse {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Browse")));
            }
        }

        internal static System.Drawing.Bitmap OverBrowse {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OverBrowse")));
            }
        }

        internal static System.Drawing.Bitmap Border_4 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Border_4")));
            }
        }

        /// <summary>
        ///   Looks up the licence agreement shown on Page02.
        /// </summary>
        internal static string license {
            get {
                return ResourceManager.GetString("license");
            }
        }
    }
}

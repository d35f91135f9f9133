namespace EldaNix.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EldaNix.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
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

        internal static System.Drawing.Bitmap icoBack
        {
            get
            {
                object obj = ResourceManager.GetObject("icoBack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCX06C
        {
            get
            {
                object obj = ResourceManager.GetObject("LCX06C", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCX06C1
        {
            get
            {
                object obj = ResourceManager.GetObject("LCX06C1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX061V
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX061V", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX06C
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX06C", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX06C1
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX06C1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX06D
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX06D", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX06D1
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX06D1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX08
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX08", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX08M
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX08M", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX15
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX15", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX15B
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX15B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX20
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MCX20B
        {
            get
            {
                object obj = ResourceManager.GetObject("MCX20B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MMIGRS
        {
            get
            {
                object obj = ResourceManager.GetObject("MMIGRS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string OpenXmlTagList
        {
            get
            {
                return ResourceManager.GetString("OpenXmlTagList", resourceCulture);
            }
        }

        internal static string PredefinedEDFTagList
        {
            get
            {
                return ResourceManager.GetString("PredefinedEDFTagList", resourceCulture);
            }
        }

        internal static string Translations
        {
            get
            {
                return ResourceManager.GetString("Translations", resourceCulture);
            }
        }
    }
}

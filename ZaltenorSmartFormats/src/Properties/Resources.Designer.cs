using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Zaltenor.SmartFormats.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal class Resources
    {
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Zaltenor.SmartFormats.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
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

        internal static string COPYPROTECTOR_PASSWD
        {
            get
            {
                return Resources.ResourceManager.GetString("COPYPROTECTOR_PASSWD", resourceCulture);
            }
        }

        internal static string ExtAlias
        {
            get
            {
                return Resources.ResourceManager.GetString("ExtAlias", resourceCulture);
            }
        }

        internal static string FileHeaders
        {
            get
            {
                return Resources.ResourceManager.GetString("FileHeaders", resourceCulture);
            }
        }

        internal static string HeaderAttachmentTemplate
        {
            get
            {
                return Resources.ResourceManager.GetString("HeaderAttachmentTemplate", resourceCulture);
            }
        }

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;
    }
}

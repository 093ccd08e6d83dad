using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Imaging;
using Gma.UserActivityMonitor;

namespace WelleTro.ZaldaNix {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ResourceImageAudio {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceImageAudio() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelleTro.ZaldaNix.ResourceImageAudio", typeof(ResourceImageAudio).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap ArrowDown {
            get {
                object obj = ResourceManager.GetObject("ArrowDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowLeft {
            get {
                object obj = ResourceManager.GetObject("ArrowLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowLeft1 {
            get {
                object obj = ResourceManager.GetObject("ArrowLeft1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowRight {
            get {
                object obj = ResourceManager.GetObject("ArrowRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ArrowUp {
            get {
                object obj = ResourceManager.GetObject("ArrowUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap bg_about_screen {
            get {
                object obj = ResourceManager.GetObject("bg_about_screen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap BspDemoBank {
            get {
                object obj = ResourceManager.GetObject("BspDemoBank", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sellaza_GIROMAT {
            get {
                object obj = ResourceManager.GetObject("sellaza.GIROMAT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sellaza_paypen_wireless {
            get {
                object obj = ResourceManager.GetObject("sellaza_paypen_wireless", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap SELLAZALogog_color {
            get {
                object obj = ResourceManager.GetObject("SELLAZALogog_color", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ESR_De {
            get {
                object obj = ResourceManager.GetObject("ESR_De", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ESR_En {
            get {
                object obj = ResourceManager.GetObject("ESR_En", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ESR_Fr {
            get {
                object obj = ResourceManager.GetObject("ESR_Fr", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ESR_It {
            get {
                object obj = ResourceManager.GetObject("ESR_It", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ez {
            get {
                object obj = ResourceManager.GetObject("ez", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.IO.UnmanagedMemoryStream ocr_error {
            get {
                return ResourceManager.GetStream("ocr_error", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream ocr_read {
            get {
                return ResourceManager.GetStream("ocr_read", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap paypen_wifi_battery {
            get {
                object obj = ResourceManager.GetObject("paypen_wifi_battery", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Pfeil {
            get {
                object obj = ResourceManager.GetObject("Pfeil", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ppw_splash_01 {
            get {
                object obj = ResourceManager.GetObject("ppw_splash_01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ppw_splash_01_frz {
            get {
                object obj = ResourceManager.GetObject("ppw_splash_01_frz", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ppw_splash_G130_DE_01 {
            get {
                object obj = ResourceManager.GetObject("ppw_splash_G130_DE_01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ppw_splash_G130_FR_01 {
            get {
                object obj = ResourceManager.GetObject("ppw_splash_G130_FR_01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ppw_splash_G515_DE_01 {
            get {
                object obj = ResourceManager.GetObject("ppw_splash_G515_DE_01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ppw_splash_G515_FR_01 {
            get {
                object obj = ResourceManager.GetObject("ppw_splash_G515_FR_01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Stick_Connection {
            get {
                object obj = ResourceManager.GetObject("Stick_Connection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Stick_Connection_neu {
            get {
                object obj = ResourceManager.GetObject("Stick_Connection_neu", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap textundziffer {
            get {
                object obj = ResourceManager.GetObject("textundziffer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap USB_Connection {
            get {
                object obj = ResourceManager.GetObject("USB_Connection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap USB_DisConnection {
            get {
                object obj = ResourceManager.GetObject("USB_DisConnection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

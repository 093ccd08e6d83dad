namespace WelleTro.ZaldaNix.Icons
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Icons {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Icons() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelleTro.ZaldaNix.Icons.Icons", typeof(Icons).Assembly);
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

		internal static System.Drawing.Icon GIROMAT130 {
			get {
				object obj = ResourceManager.GetObject("GIROMAT130", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon GIROMAT130Disconnected {
			get {
				object obj = ResourceManager.GetObject("GIROMAT130Disconnected", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon GIROMAT130IP {
			get {
				object obj = ResourceManager.GetObject("GIROMAT130IP", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon GIROMAT515 {
			get {
				object obj = ResourceManager.GetObject("GIROMAT515", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon GIROMAT515Disconnected {
			get {
				object obj = ResourceManager.GetObject("GIROMAT515Disconnected", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
        internal static System.Drawing.Icon PayPen {
            get {
                object obj = ResourceManager.GetObject("PayPen", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

		internal static System.Drawing.Icon PayPenConnectBanking {
			get {
				object obj = ResourceManager.GetObject("PayPenConnectBanking", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon PayPenConnectBarcodes {
			get {
				object obj = ResourceManager.GetObject("PayPenConnectBarcodes", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon PayPenConnectDigits {
			get {
				object obj = ResourceManager.GetObject("PayPenConnectDigits", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon PayPenConnectTexts {
			get {
				object obj = ResourceManager.GetObject("PayPenConnectTexts", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon PayPenDisconnected {
			get {
				object obj = ResourceManager.GetObject("PayPenDisconnected", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
        internal static System.Drawing.Icon WPayPenConnectBanking {
            get {
                object obj = ResourceManager.GetObject("WPayPenConnectBanking", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon WPayPenConnectBarcodes {
            get {
                object obj = ResourceManager.GetObject("WPayPenConnectBarcodes", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon WPayPenConnectDigits
        {
            get
            {
                object obj = ResourceManager.GetObject("WPayPenConnectDigits", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon WPayPenConnectTexts {
            get {
                object obj = ResourceManager.GetObject("WPayPenConnectTexts", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon WPayPenDisconnected {
            get {
                object obj = ResourceManager.GetObject("WPayPenDisconnected", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon WPenDesktop {
            get {
                object obj = ResourceManager.GetObject("WPenDesktop", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon WPenDesktop2 {
            get {
                object obj = ResourceManager.GetObject("WPenDesktop2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
	}
}

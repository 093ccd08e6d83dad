/*
 * Saves and restores a form's size and position in a settings file named ReaderWindow.xml, under
 * an element named after the dialog item given to the constructor. Setting Parent hooks the form's
 * Load, Resize, Move and FormClosing events, so it must be set before the form loads. Resize and
 * Move keep the last bounds seen while the form was in normal state, FormClosing writes them out,
 * and Load reads them back. A saved position is used only if the window would overlap the area
 * returned by GetScreenResolution by a margin; otherwise the form opens at 100,100. Items whose
 * name contains "displayimage" also set the shared ReaderContext flag DisplayImageActivated to
 * true at load and false at close.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.IO;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Allows a form to automatically persist its location, size and state.
    /// </summary>
    public class PersistWindowState : System.ComponentModel.Component
    {
        private Form m_parent;
        private int m_normalLeft;
        private int m_normalTop;
        private int m_normalWidth;
        private int m_normalHeight;
        private FormWindowState m_windowState;
        private bool m_allowSaveMinimized;

        /// <summary>
        /// The item name is used both as an XML element name and inside an XPath query, so it must
        /// be a valid XML name for its state to be saved and found.
        /// </summary>
        public PersistWindowState( string dialogItem)
        {
            this.windowItem = dialogItem;
        }

        /// <summary>
        /// The parent window for which to persist the state.
        /// </summary>
        public Form Parent
        {
            set
            {
                m_parent = value;
                // Each assignment adds another set of handlers without removing earlier ones, so a
                // form should be assigned only once.
                m_parent.FormClosing += new FormClosingEventHandler(OnClosing);
                m_parent.Resize += new EventHandler(OnResize);
                m_parent.Move += new EventHandler(OnMove);
                m_parent.Load += new EventHandler(OnLoad);
                // initialize to parent values (possibly overridden by the saved state on load)
                m_normalWidth = m_parent.Width;
                m_normalHeight = m_parent.Height;
            }
            get
            {
                return m_parent;
            }
        }

        /// <summary>
        /// Allow the parent's state to be saved as minimized instead of the
        /// default, which is to save it as normal. Defaults to false.
        /// </summary>
        public bool AllowSaveMinimized
        {
            set
            {
                m_allowSaveMinimized = value;
            }
        }


        //
        // record changes
        //
        private void OnResize(object sender, EventArgs e)
        {
            // save normal (non-minimized, non-maximized) sizes
            if( m_parent.WindowState == FormWindowState.Normal)
            {
                // Only normal-state bounds are kept, so closing a maximized or minimized form
                // saves the size it had before.
                m_normalWidth = m_parent.Width;
                m_normalHeight = m_parent.Height;
            }
        }
        private void OnMove(object sender, EventArgs e)
        {
            // save normal (non-minimized, non-maximized) location
            if( m_parent.WindowState == FormWindowState.Normal)
            {
                m_normalLeft = m_parent.Left;
                m_normalTop = m_parent.Top;
            }
            // save state
            m_windowState = m_parent.WindowState;
        }


        private string windowItem;

        //
        // save window state
        //
        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the bounds last recorded by OnResize and OnMove. Errors while writing are
            // caught inside SaveWindowState, so the form still closes.
            this.SaveWindowState(windowItem, m_normalWidth,  m_normalHeight,
                                       m_normalLeft, m_normalTop, "no");

            // don't save minimized state (default)
            if( !m_allowSaveMinimized && m_windowState == FormWindowState.Minimized)
                m_windowState = FormWindowState.Normal;
            if (windowItem.Contains("displayimage"))
            {
                ReaderContext.Instance.DisplayImageActivated = false;
            }
        }
        //
        // load window state
        //
        private void OnLoad(object sender, EventArgs e)
        {
            // restore from saved position
            int configLeft = 0;
            int configTop = 0;
            int configWidth = 0;
            int configHeight = 0;
            // A missing file or a missing element for the item yields the defaults 100, 100, 600
            // and 400. If a single child element is missing, that value stays at 0.
            GetWindowState(windowItem, ref configWidth, ref configHeight,
                                  ref configLeft, ref configTop);

            Size screenResolution = GetScreenResolution();
            // Worked example: a window saved at left -700 with width 600 ends at -100, which fails
            // configLeft + configWidth > 0, so it opens at 100,100. A window at left 1900 on a
            // 1920-wide area fails 1950 < 1920 and is moved the same way. The saved size is
            // applied in either case.
            if( configTop + configHeight > 0
                && configTop +50 < screenResolution.Height
                && configLeft + configWidth > 0
                && configLeft+50 < screenResolution.Width) //Window sichtbar anzeigen
            {
                m_parent.Location = new System.Drawing.Point( configLeft, configTop);
            }
            else
            {
                m_parent.Location = new System.Drawing.Point(100,100);
            }


            m_parent.Size = new System.Drawing.Size( configWidth, configHeight);

            // Don't restore minimized/maximized
            m_parent.WindowState = FormWindowState.Normal;

            if (windowItem.Contains("displayimage"))
            {
                ReaderContext.Instance.DisplayImageActivated = true;
            }

        }

        /// <summary>
        /// Adds up screen sizes rather than reading one bounding rectangle. The first screen in
        /// Screen.AllScreens sets width and height; each later screen adds its width when its X
        /// offset is nonzero and its height when its Y offset is nonzero. Two 1920x1080 screens
        /// side by side, with the second at X 1920 and Y 0, give 3840x1080. The values read from
        /// PrimaryScreen before the loop are overwritten by the first iteration.
        /// </summary>
        public Size GetScreenResolution()
        {
            int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            int width = 0;
            int height = 0;
            int offsetX;
            int offsetY;

            Screen[] screens = Screen.AllScreens;
            int upperBounds = screens.GetUpperBound(0);
            for (int i = 0; i <= upperBounds; i++)
            {
                screenWidth = screens[i].Bounds.Width;
                screenHeight = screens[i].Bounds.Height;
                offsetX = screens[i].Bounds.X;
                offsetY = screens[i].Bounds.Y;

                if (i < 1)
                {
                    width = screenWidth;
                    height = screenHeight;
                }
                else
                {
                    if (offsetX != 0)
                    {
                        width = width + screenWidth;
                    }
                    if (offsetY != 0)
                    {
                        height = height + screenHeight;
                    }
                }
            }
            return new Size( width, height);
        }//GetScreenResolution
        #region xml Sichern der Parameter
        /// <summary>
        /// Reads the four values for one item. Child elements other than width, height, left and
        /// top, such as activ, are ignored, and a child that appears twice leaves its last value.
        /// Any exception replaces all four values with 100, 100, 600 and 400, even those already
        /// read. This covers the exception thrown for a missing file, the null node when the item
        /// has no element, and a non-numeric value.
        /// </summary>
        private void GetWindowState( string windowStateName, ref int width, ref int height,
                                               ref int left, ref int top)
        {

            XmlTextReader xr = null;

            try
            {
                string xmlFilename = ReaderSettings.GetSettingsPath("ReaderWindow.xml");
                if (File.Exists(xmlFilename))
                {
                    XmlDocument doc = new XmlDocument();
                    xr = new XmlTextReader(xmlFilename);
                    // Setting XmlResolver to null stops the reader from resolving external
                    // resources such as a DTD referenced by the file.
                    xr.XmlResolver = null;
                    xr.Read();
                    doc.Load(xr);

                    // Selektieren den Root Node
                    XmlNode root = doc.DocumentElement;

                    // Selektieren den gewünzschten Wert aus dem Xml mittels Xpath
                    XmlNode node = root.SelectSingleNode("/window/" + windowStateName);

                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "width")
                        {
                            width = Convert.ToInt32(childNode.InnerText);
                        }
                        else if (childNode.Name == "height")
                        {
                            height = Convert.ToInt32(childNode.InnerText);
                        }
                        else if (childNode.Name == "left")
                        {
                            left = Convert.ToInt32(childNode.InnerText);
                        }
                        else if (childNode.Name == "top")
                        {
                            top = Convert.ToInt32(childNode.InnerText);
                        }
                    }
                }// If File exists
                else
                {
                    throw new FileNotFoundException(Properties.Resources.FileNotFound, "ReaderWindow.xml");
                }
            }
            catch //Default Werte
            {
                left = 100;
                top = 100;
                width = 600;
                height = 400;
            }
            finally
            {
                if (xr != null)
                {
                    xr.Close();
                }
            }

        }// GetWindowState


        /// <summary>
        /// Replaces the item's element, or appends a new one if none exists, with children height,
        /// left, top, width and activ, then rewrites the whole file with indentation. Other items
        /// in the file keep their elements. A missing file is first created with an empty window
        /// root.
        /// </summary>
        private void SaveWindowState( string windosStateName, int width, int height,
                                                int left, int top, string activState)
        {


            XmlTextReader ro = null;
            XmlWriter xw = null;
            try
            {
                string xmlFilename = ReaderSettings.GetSettingsPath( "ReaderWindow.xml");
                if (!File.Exists(xmlFilename))
                {
                    if (!this.CreatWindowStateXml(xmlFilename))
                    {
                        throw new Exception(String.Format(Properties.Resources.XmlNotCreated, xmlFilename));
                    }

                }

                XmlDocument doc = new XmlDocument();
                ro = new XmlTextReader(xmlFilename);//load the xml  
                ro.XmlResolver = null;
                ro.Read();
                doc.Load(ro);


                // Selektieren den Root Node
                XmlNode root = doc.DocumentElement;

                // Selektieren den gewünschten Wert aus dem Xml mittels Xpath
                XmlNode node = root.SelectSingleNode("/window/" + windosStateName);

                // element erzeugen
                XmlElement newchild = doc.CreateElement(windosStateName);

                // klindknoten hinzufügen
                newchild.InnerXml = "<height>" + height.ToString() + "</height>" +
                                     "<left>" + left.ToString() + "</left>" +
                                     "<top>" + top.ToString() + "</top>" +
                                     "<width>" + width.ToString() + "</width>" +
                                     "<activ>" + activState + "</activ>";

                // element an die Xml anfügen
                if (node != null)
                {
                    // anfügen
                    root.ReplaceChild(newchild, node);
                }
                else
                {

                    root.AppendChild(newchild);
                }
                // schließen
                if (ro != null)
                {
                    // The reader must release the file before XmlWriter.Create opens the same path
                    // for writing. The finally block also closes it, which covers the paths that
                    // fail before this point.
                    ro.Close();
                }

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;

                // schreiben
                xw = XmlWriter.Create(xmlFilename, settings);
                doc.Save(xw);
                
            }
            catch
            {
                // A file that cannot be read or written keeps the window state unsaved.
            }
            finally
            {
                if (ro != null)
                {
                    ro.Close();
                }
                if (xw != null)
                {
                    xw.Close();
                }
            }

        }// SaveWindowState

        /// <summary>
        /// Writes a file holding only an XML declaration and an empty window root, so
        /// SaveWindowState has a root to add items to. Any exception while building or saving the
        /// file turns into a false result.
        /// </summary>
        private bool CreatWindowStateXml(string xmlPath)
        {
            bool result;
            try
            {
                XmlDocument doc = new XmlDocument();
                //(1) xml declaration is type of Node.
                XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(node);

                XmlNode root = doc.CreateElement("window");
                doc.AppendChild(root);
                doc.Save(xmlPath);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }//CreatWindowStateXml

        #endregion xml
    }
}

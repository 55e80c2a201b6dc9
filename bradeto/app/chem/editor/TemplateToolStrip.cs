using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool;


namespace bradeto.app.chem.editor
{
    /// <summary>
    /// the dynamic toolstrip for the templates acts as a container for button serving
    /// as templates
    /// This toolbar is rebuilt and refilled if there were changes to the files in its
    /// directory
    /// </summary>
    public class TemplateToolStrip : ToolStrip
    {

        /// <summary>
        /// Shared by all template strips, keyed by the directory's full name; Rebuild adds an entry
        /// and Remove takes it out again.
        /// </summary>
        private static Hashtable templateToolbarsHash = new Hashtable();


        private DirectoryInfo di;
        private bool isDefault;
        private TemplateTypes type;
        private EventHandler buttonClick;



        public TemplateToolStrip(DirectoryInfo di, TemplateTypes type, bool isDefault, EventHandler buttonClick)
            : base()
        {
            this.di = di;
            this.isDefault = isDefault;
            this.type = type;
            this.buttonClick = buttonClick;

            this.Text = DirectoryName;
            this.Name = "toolstriptemplates_" + this.DirectoryName;
            this.Visible = false;
            this.LayoutStyle = ToolStripLayoutStyle.StackWithOverflow;
            // Builds the buttons and registers the strip; for an empty directory nothing is built
            // (no items equals no files), but the strip is still registered.
            this.Rebuild();



        }



        /// <summary>
        /// Retrieves a toolstrip with templates
        /// </summary>
        /// <param name="directory">The name of the toolstrip</param>
        /// <returns></returns>
        public static TemplateToolStrip GetTemplateToolStrip(String directory)
        {
            return (TemplateToolStrip) templateToolbarsHash[directory];
        }



        /// <summary>
        /// All template Toolstrips
        /// </summary>
        public static Hashtable TemplateToolStrips
        {
            get
            {
                return templateToolbarsHash;
            }
        }



        /// <summary>
        /// Rebuilds the toolbars if its contents were changed
        /// If there are no changes, nothing happens
        /// </summary>
        public void Rebuild()
        {
            if (Changed)
            {
                this.SuspendLayout();
                this.Items.Clear();
                FileInfo[] fi = getFiles();
                int c = 0;
                foreach (FileInfo fji in fi)
                {
                    // A file whose button cannot be created is left out without notice.
                    try
                    {
                        TemplateToolStripButton tb = new TemplateToolStripButton(fji.FullName);
                        // Index counts only the buttons actually added, so it stays continuous
                        // when files are left out.
                        tb.Index = c;
                        Items.Add(tb);
                        tb.Click += buttonClick;
                        c++;
                    }
                    catch
                    {

                    }



                }

                // width is buttons count multiply by gap between buttons plus "<" ">" buttons width
                //
                this.Width = this.Items.Count * 23 + 10;
                this.ResumeLayout(true);
            }


            // always do this, because it adds the toolbar to the hashkt
            templateToolbarsHash[this.Directory.FullName] = this;


        }



        /// <summary>
        /// The name part of the directory
        /// </summary>
        public String DirectoryName
        {
            get
            {
                return di.Name;
            }
        }



        /// <summary>
        /// The full name of the directory
        /// </summary>
        public String FullName
        {
            get
            {
                return di.FullName;
            }
        }



        /// <summary>
        /// The type the contained templates have
        /// </summary>
        public TemplateTypes TemplateType
        {
            get
            {
                return type;
            }
        }



        /// <summary>
        /// If the directory is the default 
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return isDefault;
            }
        }



        /// <summary>
        /// The System.IO.DirectoryInfo object of the directory
        /// </summary>
        public DirectoryInfo Directory
        {
            get
            {
                return di;
            }
        }



        private FileInfo[] getFiles()
        {
            // Only *.ecsk files count; a directory that no longer exists makes GetFiles throw.
            FileInfo[] files = di.GetFiles("*.ecsk");
            // Ordinal and case-insensitive, so the order does not depend on the culture, and
            // Changed compares buttons to files by this position.
            Array.Sort(files, delegate(FileInfo a, FileInfo b) { return StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name); }); // by name, as Windows lists a folder
            return files;
        }



        /// <summary>
        /// Checks either if the directory lost/gained a file since the last Fill-call
        /// or if a directory gained/lost a file, then the button where the file was assigned changed
        /// </summary>
        public bool Changed
        {
            get
            {
                FileInfo[] fi = getFiles();
                int c = 0;

                // A different count is a change without looking at any names.
                bool hasChanged = this.Items.Count != fi.Length;

                if (!hasChanged)
                {
                    // Since files and buttons are in the same sorted order, a renamed or replaced
                    // file shows up as a mismatch at its position.
                    foreach (FileInfo fji in fi)
                    {
                        // Items that are not template buttons are not compared, but their position
                        // still counts.
                        if (Items[c] is TemplateToolStripButton)

                        {
                            TemplateToolStripButton tb = (TemplateToolStripButton)Items[c];
                            if (tb.Filename != fji.FullName)
                            {
                                hasChanged = true;
                                break;
                            }

                        }

                        c++;
                    }

                }

                return hasChanged;
            }
        }


        public void Remove()
        {
            // The key is the same full directory name Rebuild stores under.
            templateToolbarsHash.Remove(this.FullName);
            this.Visible = false;
            this.Parent = null;


            Hashtable hsh = TemplateToolStripButton.TemplateToolStripButtons;
            // The buttons' entries leave the button table too; the items themselves stay on the
            // strip.
            foreach (TemplateToolStripButton tsi in this.Items)
            {
                hsh.Remove(tsi.Filename);
            }

        }


    }
}

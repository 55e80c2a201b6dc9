/*
 * Groups several menu and tool strip items under one command so that they share a click handler,
 * an image and their enabled, checked and text state. Each item is passed to AddItem, which copies
 * the current state onto it and keeps it in a list. After that, each property setter pushes its
 * new value onto every kept item. Text and tool tip strings come from StringResources under keys
 * built from the identifier, and the fallback image is looked up by identifier in the image list
 * that Actions holds. That list is static and is set when an Actions is constructed, so one must
 * exist before the first image lookup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace bradeto.app.chem.editor
{
    internal class Action
    {
        #region Fields

        /// <summary>
        /// Every item passed to AddItem, so that later state changes can reach all of them.
        /// </summary>
        List<ToolStripItem> items;

        string identifier;
        /// <summary>
        /// Explicit image; while null, the image list entry named by the identifier is used
        /// instead.
        /// </summary>
        Image image;

        string text;

        string tooltipText;

        /// <summary>
        /// Handler attached to each item's Click event, so every item of the action runs the same
        /// code.
        /// </summary>
        EventHandler click;
        bool enabled;
        bool isChecked;
        /// <summary>
        /// Gates only Translate; the constructor loads its strings whether or not this is set.
        /// </summary>
        bool isTranslatable;

        #endregion

        #region Constructor

        /// <summary>
        /// Strings are loaded here, before any item exists, so items added later pick them up
        /// through AddItem.
        /// </summary>
        public Action(string id, EventHandler e, bool isTranslatable)
        {
            items = new List<ToolStripItem>();
            enabled = true;
            isChecked = false;
            identifier = id;
            click = e;
            this.isTranslatable = isTranslatable;
            TranslateInternal();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The Check-State of the Action
        /// fixing all enabled items
        /// </summary>
        public bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                // Only buttons and menu items carry a check state; other item types keep their
                // list entry but are skipped.
                foreach (ToolStripItem i in items)
                {
                    if (i is ToolStripButton)
                    {
                        ((ToolStripButton)i).Checked = value;
                    }
                    else if (i is ToolStripMenuItem)
                    {
                        ((ToolStripMenuItem)i).Checked = value;
                    }
                }
            }
        }

        /// <summary>
        /// T he Enabled state of the Action
        /// fixing all included items
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
                foreach (ToolStripItem i in items)
                {
                    i.Enabled = enabled;
                }
            }
        }
        /// <summary>
        /// the image, defaults to the image in the imagelist of Actions
        /// </summary>
        public Image Image
        {
            get
            {
                // Clearing the image with null brings back the image list default instead of
                // leaving items blank.
                if (image != null)
                {
                    return image;
                }
                else
                {
                    return Actions.ImageList.Images[identifier];
                }
            }
            set
            {
                image = value;
                foreach (ToolStripItem i in items)
                {
                    i.Image = (image == null ? Actions.ImageList.Images[identifier] : image);
                }
            }
        }


        /// <summary>
        /// Tool strip buttons show the tool tip string as their caption, with "..." removed, so
        /// "Open..." becomes "Open". Other items get it as their real tool tip.
        /// </summary>
        private void SetToolTipText(ToolStripItem item, string toolTipText)
        {
            string txt = String.Empty;
            if (!String.IsNullOrEmpty(toolTipText))
            {
                txt = toolTipText;
            }
            if (item is ToolStripButton)
            {
                item.Text = txt.Replace("...", "");
            }
            else
            {
                item.ToolTipText = txt;
            }

        }

        /// <summary>
        /// This mirrors SetToolTipText: a button gets the action text as its tool tip with "..."
        /// removed, and other items get it as their caption.
        /// </summary>
        private void SetText(ToolStripItem item, string text)
        {
            string txt = String.Empty;
            if (!String.IsNullOrEmpty(text))
            {
                txt = text;
            }
            if (item is ToolStripButton)
            {
                item.ToolTipText = txt.Replace("...", "");
            }
            else
            {
                item.Text = txt;
            }

        }


        /// <summary>
        /// The handler is attached on every call, so adding the same item twice makes a single
        /// click fire the handler twice.
        /// </summary>
        public void AddItem(ToolStripItem item)
        {
            SetToolTipText(item, tooltipText);
            SetText(item, text);
            item.Image = this.Image;
            item.Click += click;
            item.Enabled = enabled;
            if (item is ToolStripButton)
            {
                ((ToolStripButton)item).Checked = isChecked;
            }
            else if (item is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)item).Checked = isChecked;
            }
            items.Add(item);
        }

        /// <summary>
        /// With the Accord setting on, a branded key such as "Action.Accord.Save.Text" is tried
        /// first. If that fails, the plain key "Action.Save.Text" is tried.
        /// </summary>
        private string GetString(string Suffix)
        {
            string result;

            String txt = String.Empty;



            if (AppSettings.Instance.IsAccordDraw)
            {
                // Try to get Brand-Translation
                result = "Action.Accord." + identifier + Suffix;
                txt = StringResources.Get(result);
                // StringResources.Get returns the key unchanged when no resource exists, so
                // equality with the key means there is no translation.
                if (!txt.Equals(result))
                {
                    return txt;
                }
            }

            result = "Action." + identifier + Suffix;
            txt = StringResources.Get(result);
            if (!txt.Equals(result))
            {
                return txt;
            }
            else
            {
                // Returns an empty string rather than the key, so callers can test for a missing
                // translation by its length.
                return String.Empty;
            }
        }

        private void TranslateInternal()
        {
            string temp;

            temp = GetString(".Text");
            // A missing text leaves the current Text as it is, so a text set earlier is kept.
            if (temp.Length > 0) Text = temp;

            temp = GetString(".ToolTipText");

            // With no tool tip resource, the tool tip falls back to the text that was just
            // resolved.
            TooltipText = (temp.Length == 0 ? Text : temp);

        }

        public void Translate()
        {
            if (isTranslatable)
            {
                TranslateInternal();
            }

        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                foreach (ToolStripItem i in items)
                {
                    SetText(i, text);
                }
            }
        }

        public string TooltipText
        {
            get
            {
                return tooltipText;
            }
            set
            {
                tooltipText = value;
                foreach (ToolStripItem i in items)
                {
                    SetToolTipText(i, tooltipText);
                }
            }
        }

        public string Identifier
        {
            get
            {
                return identifier;
            }
            // This changes only the key used by later image and translation lookups; existing
            // items are not refreshed.
            set
            {
                identifier = value;
            }
        }

        #endregion
    }
}

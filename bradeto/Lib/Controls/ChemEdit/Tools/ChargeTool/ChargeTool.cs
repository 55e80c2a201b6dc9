using System;
using System.Reflection;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.ChargeTool
{
	/// <summary>
	/// ChargeTool for changing charge of atoms.
	/// </summary>
	internal class ChargeTool : AbstractHighlightingTool
	{
		#region Members
		/// <summary>
		/// The sign selects the increase or decrease tool. The value is added to the charge on each
		/// click.
		/// </summary>
		private int chargeStep = 1;
		#endregion

		/// <summary>
		/// Constructs a new <see cref="ChargeTool"/> instance given the <see cref="IEditor"/> it is attached to.
		/// </summary>
        public ChargeTool(IEditor editor) : base(editor)
		{
			ToolData = new ChargeToolData();
		}

		/// <summary>
		/// Gets or sets the charge step.
		/// </summary>
		/// <value>The charge step.</value>
		public int ChargeStep
		{
			get {return chargeStep;}
			set {chargeStep = value;}
		}

		/// <summary>
		/// Gets the tool type, deprending on the charge step.
		/// </summary>
		/// <value></value>
		public override Tools ToolType
		{
			get
			{
				// A step of zero counts as the increase tool.
				if (chargeStep >= 0)
					return Tools.ChargeIncreaseTool;
				else
					return Tools.ChargeDecreaseTool;
			}
		}


		/// <summary>
		/// Occurs when the mouse is moved over the visual sketch area.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> describing the event.</param>
		/// <param name="lp">The logical mouse position as a <see cref="PointF"/> instance.</param>
		public override void MouseMove(MouseEventArgs e, PointF lp)
		{
			base.MouseMove(e, lp);
            SetHighlighting(lp);
			CalculateAndUpdate();
		}

		/// <summary>
		/// Occurs when a mouse button is pressed over the visual sketch area.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> describing the event.</param>
		/// <param name="lp">The logical mouse position as a <see cref="PointF"/> instance.</param>
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown(e, lp);
			if (Highlight == null)
				return;

            // SetHighlighting only assigns AbstractPropAtomBaseData or null, so this cast holds
            // for highlights set here.
            AbstractPropAtomBaseData apabd      = (AbstractPropAtomBaseData)Highlight;
            AbstractPropAtomBaseData apabdClone = (AbstractPropAtomBaseData)apabd.Clone();

            Type                type    = apabd.GetType();
            PropertyInfo        pi      = type.GetProperty("Charge");
            // The allowed range comes from ValueRangeAttribute on the Charge property, including
            // inherited attributes. Without it the click changes nothing.
            object[]            objAttrs = pi.GetCustomAttributes(typeof(ValueRangeAttribute), true);

            if (objAttrs == null || objAttrs.Length == 0)
                return;


            ValueRangeAttribute attr    = (ValueRangeAttribute)objAttrs[0];
            int min = attr.MinValue;
            int max = attr.MaxValue;
            int val = apabdClone.Charge + chargeStep;
            // A step that would leave [min, max] is dropped, not clamped. With max 4, charge 4 and
            // step 1, the charge stays 4.
            if (val <= max && val >= min)
				apabdClone.Charge = val;

			// The clone carries the new value, so the change goes through an undoable action.
			IAction action = new AlterObjectDataAction(Sketch, apabd, apabdClone);
			PerformUndoableUserAction(action);
			CalculateAndUpdate();
		}

		/// <summary>
		/// Sets the highlighting.
		/// </summary>
		private void SetHighlighting(PointF p)
		{
			AbstractVisualObject avo = Sketch.MainVisualObjectContainer.GetAboveVisualObject(p, Editor.EditConfiguration.HighlightGap);
			if (avo != null)
			{
				AbstractObjectData aod = avo.ObjectData;
				if (aod is AbstractPropAtomBaseData)
					Highlight = aod;
				else
					Highlight = null;
			}
			else
				Highlight = null;
        }
    }
}

/*
 * Lays out a Reaction and, when it contains an arrow, a second row beneath it. That row labels
 * each molecule with a letter, A, B and so on, centred under the molecule. Copies of the
 * separators and the arrow fill the gaps between labels so the columns stay aligned. Set rebuilds
 * the label row on every call, and Draw and BoundingRectangleF cover both rows.
 */
using System;
using System.Collections;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
	
	internal class SuperReaction : FormulaContainer
	{

		private Reaction reaction;
		private CharCounter counter = new CharCounter();
        
		public SuperReaction(Reaction reaction)
		{
			this.reaction = reaction;
		}

        /// <summary>
        /// Called to perform update of positions of all sub items. Intention is that this function be called
        /// every time when the visual settings of some of the items has been changed.
        /// </summary>
        public override void Set(Graphics g, FormulaMassConfiguration conf, float x, float y)
		{
			reaction.Set(g, conf, x ,y);
			// Labels are rebuilt from scratch each time, and a plain formula with no arrow gets
			// none.
			this.Items.Clear();
			if (!reaction.IsReaction) return;
			counter.Reset();

			// The label row starts below the reaction's full height plus the configured gap.
			y += reaction.BoundingRectangleF.Height + conf.SuperReactionDistance;
            IFormulaItem curFormula;
            RectangleF curRect;
			foreach (IFormulaItem  item in reaction.Items)
			{
				curRect = item.BoundingRectangleF;
				if (item is Molecule)
				{
					counter.Inc();
					curFormula = new FormulaCentered(counter.ToString());
					// The label's centre is half the molecule's width past the current x.
					curFormula.Set(g, conf, x + curRect.Width * 0.5f, y);
				}
				else
				{
					curFormula = (IFormulaItem)((ICloneable)item).Clone();
					curFormula.Set(g, conf, x, y);
				}
				this.Items.Add(curFormula);
				// Advancing by the wider of the item and its copy or label keeps later labels from
				// overlapping. The reaction was laid out already, so only the label row can shift.
				x += Math.Max(curRect.Width, curFormula.BoundingRectangleF.Width);
			}
		}

		public override void Draw(Graphics g, FormulaMassConfiguration conf)
		{
			reaction.Draw(g, conf);
			base.Draw(g, conf);
		}
        public override RectangleF BoundingRectangleF
		{
			get
			{
				RectangleF recF = reaction.BoundingRectangleF;
				if (reaction.IsReaction)
				{
					recF = RectangleF.Union(recF, base.BoundingRectangleF);
				}
				return recF;
			}
		}

		public bool IsReaction
		{
			get
			{
				return reaction.IsReaction;
			}
		}

		/// <summary>
		/// Counts in letters like spreadsheet columns. Index 0 holds the least significant letter,
		/// and ToString reverses the list. After Z comes AA, and AZ becomes BA.
		/// </summary>
		private class CharCounter
		{
			private ArrayList charArray = new ArrayList();

			public override string ToString()
			{
				string text = "";
				foreach (char c in charArray)
				{
					text = c + text;
				}
				return text;
			}

			public void Inc()
			{
				this.Inc(0);
			}
			
			void Inc(int index)
			{
				if (index == charArray.Count)
				{
					charArray.Add('A');
					return;
				}
				char c = (char)charArray[index];
				if (c == 'Z')
				{
					charArray[index] = 'A';
					this.Inc(index + 1);
					return;
				}
				charArray[index] = ++c;
			}

			public void Reset()
			{
				charArray = new ArrayList();
			}
		}

	}
}

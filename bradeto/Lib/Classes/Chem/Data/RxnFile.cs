/*
 * Models a reaction as lists of reactant and product molfiles plus header fields. It keeps the raw
 * text around the molecules in orgStrings, so OriginalString can rebuild the source. orgStrings
 * holds one leading entry, then two entries per molecule, reactants first and then products, which
 * are emitted before and after that molecule's own text. Every add, insert and remove method edits
 * orgStrings together with the molecule list to keep this layout aligned.
 */
using System;

namespace bradeto.Lib.Classes.Chem.Data
{
	public class RxnFile : ICloneable
	{
		internal System.Collections.Specialized.StringCollection orgStrings;
		internal System.Text.StringBuilder actOrgString;
		internal string reactionName;
		internal string initials;
		internal string programName;
		internal MolRxnFileDate date;
		internal int registryNumber;
		internal string comment;
		internal System.Collections.ArrayList reactants;
		internal System.Collections.ArrayList products;

		public RxnFile()
		{
			actOrgString = null;
			comment = null;
			date = new MolRxnFileDate();
			initials = null;
			orgStrings = new System.Collections.Specialized.StringCollection();
			products = new System.Collections.ArrayList();
			programName = null;
			reactants = new System.Collections.ArrayList();
			reactionName = null;
			registryNumber = 0;
		}

		public string OriginalString
		{
			get
			{
				System.Text.StringBuilder sb;
				int i;
				sb = new System.Text.StringBuilder();
				// An empty orgStrings yields the empty string instead of indexing into it.
				if (orgStrings.Count == 0)
				{
					return "";
				}

				sb.Append(orgStrings[0]);
				i = 1;
				// Trace for one reactant and one product: entry 0, entry 1, reactant text, entry
				// 2, then entry 3, product text, entry 4; i advances by two per molecule.
				for (int j = 0; j < reactants.Count; j++)
				{
					sb.Append(orgStrings[i]);
					i++;
					sb.Append(((MolFile) reactants[j]).OriginalString);
					sb.Append(orgStrings[i]);
					i++;
				}
				for (int j = 0; j < products.Count; j++)
				{
					sb.Append(orgStrings[i]);
					i++;
					sb.Append(((MolFile) products[j]).OriginalString);
					sb.Append(orgStrings[i]);
					i++;
				}

				return sb.ToString();
			}
		}

		public string ReactionName
		{
			get {return reactionName;}
			set {reactionName = value;}
		}

		public string Initials
		{
			get {return initials;}

			set
			{
				if (value == null)
				{
					initials = null;
					return;
				}

				if (value.Length > 6)
				{
					throw new ArgumentException("Length must not be greater than 6 characters", "value");
				}

				initials = value;
			}
		}

		public string ProgramName
		{
			get {return programName;}
			set
			{
				if (value == null)
				{
					programName = null;
					return;
				}

				if (value.Length > 9)
				{
					throw new ArgumentException("Length must not be greater than 9 characters", "value");
				}

				programName = value;
			}
		}

		public MolRxnFileDate Date
		{
			get
			{
				return date;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "value must not be null");
				}

				date = value;
			}
		}

		public int RegistryNumber
		{
			get {return registryNumber;}
			set
			{
				if (value < 0 || value > 9999999)
				{
					throw new ArgumentOutOfRangeException("value", value, "Registry number must be in the range from 0 to 9,999,999");
				}

				registryNumber = value;
			}
		}

		public string Comment
		{
			get {return comment;}
			set {comment = value;}
		}

		public int ReactantCount
		{
			get {return reactants.Count;}
		}

		public MolFile GetReactant(int index)
		{
			return (MolFile) reactants[index];
		}

		public int ProductCount
		{
			get {return products.Count;}
		}

		public MolFile GetProduct(int index)
		{
			return (MolFile) products[index];
		}

		public void RemoveReactant(int index)
		{
			if (index >= reactants.Count || index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Reactant with specified index does not exist");
			}

			reactants.RemoveAt(index);
			int i;
			// Reactant k's entries sit at 1 + 2k and 2 + 2k. Removing at the same index twice
			// drops both, because the second entry shifts down; index 1 removes entries 3 and 4.
			i = 1 + index * 2;
			orgStrings.RemoveAt(i);
			orgStrings.RemoveAt(i);
		}

		public void RemoveProduct(int index)
		{
			if (index >= products.Count || index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Product with specified index does not exist");
			}

			products.RemoveAt(index);
			int i;
			// Products follow every reactant pair, so product k starts at 1 + 2 * reactant count +
			// 2k; with 2 reactants, product 0 occupies entries 5 and 6.
			i = 1 + reactants.Count * 2 + index * 2;
			orgStrings.RemoveAt(i);
			orgStrings.RemoveAt(i);
		}

		public void AddReactant(MolFile reactant)
		{
			// The leading entry is created on first use, so the pair indices below start at 1.
			if (orgStrings.Count == 0)
			{
				orgStrings.Add("");
			}

			if (reactant.conTable.orgVersion == ConTable.CTabVersions.V3000)
			{
				// For V3000 the first reactant inserts BEGIN REACTANT and END REACTANT as its
				// pair. Later ones insert two empty entries at index 2, so END stays after the
				// last reactant and OriginalString emits all reactants between the two lines.
				if (reactants.Count == 0)
				{
					string s, e;
					s = "BEGIN REACTANT" + Environment.NewLine;
					e = "END REACTANT" + Environment.NewLine;
					orgStrings.Insert(1, s);
					orgStrings.Insert(2, e);
				}
				else
				{
					orgStrings.Insert(2, "");
					orgStrings.Insert(2, "");
				}
			}
			else
			{
				string s, e;
				// Molecules that are not V3000 get a $MOL line before them and an empty entry
				// after them, placed after the existing reactant pairs.
				s = "$MOL" + System.Environment.NewLine;
				e = "";
				orgStrings.Insert(1 + reactants.Count * 2, s);
				orgStrings.Insert(1 + reactants.Count * 2 + 1, e);
			}

			reactants.Add(reactant);
		}

		public void AddProduct(MolFile product)
		{
			if (orgStrings.Count == 0)
			{
				orgStrings.Add("");
			}

			if (product.conTable.orgVersion == ConTable.CTabVersions.V3000)
			{
				if (products.Count == 0)
				{
					string s, e;
					s = "BEGIN PRODUCT" + Environment.NewLine;
					e = "END PRODUCT" + Environment.NewLine;
					// The product BEGIN and END lines go right after all reactant pairs; later
					// V3000 products add blanks after BEGIN PRODUCT, so END PRODUCT stays last.
					orgStrings.Insert(1 + reactants.Count * 2, s);
					orgStrings.Insert(2 + reactants.Count * 2, e);
				}
				else
				{
					orgStrings.Insert(2 + reactants.Count * 2, "");
					orgStrings.Insert(2 + reactants.Count * 2, "");
				}
			}
			else
			{
				string s, e;
				s = "$MOL" + System.Environment.NewLine;
				e = "";
				// Placed after every existing reactant and product pair.
				orgStrings.Insert(1 + reactants.Count * 2 + products.Count * 2, s);
				orgStrings.Insert(1 + reactants.Count * 2 + products.Count * 2 + 1, e);
			}

			products.Add(product);
		}

		public void InsertReactant(MolFile reactant, int pos)
		{
			if (orgStrings.Count == 0)
			{
				orgStrings.Add("");
			}
			// A position past the end is clamped to the count, which makes the call an append.
			if (pos > reactants.Count)
			{
				pos = reactants.Count;
			}

			// V3000 entries are inserted the same way as in AddReactant, regardless of pos.
			if (reactant.conTable.orgVersion == ConTable.CTabVersions.V3000)
			{
				if (reactants.Count == 0)
				{
					orgStrings.Insert(1, "BEGIN REACTANT" + Environment.NewLine);
					orgStrings.Insert(2, "END REACTANT" + Environment.NewLine);
				}
				else
				{
					orgStrings.Insert(2, "");
					orgStrings.Insert(2, "");
				}
			}
			else
			{
				string s, e;
				s = "$MOL" + System.Environment.NewLine;
				e = "";
				// The pair lands at 1 + 2 * pos, ahead of the pair of the reactant currently at
				// pos.
				orgStrings.Insert(1 + pos * 2, s);
				orgStrings.Insert(1 + pos * 2 + 1, e);
			}

			reactants.Insert(pos, reactant);
		}

		public void InsertProduct(MolFile product, int pos)
		{
			if (orgStrings.Count == 0)
			{
				orgStrings.Add("");
			}
			if (pos > products.Count)
			{
				pos = products.Count;
			}

			if (product.conTable.orgVersion == ConTable.CTabVersions.V3000)
			{
				if (products.Count == 0)
				{
					orgStrings.Insert(1 + reactants.Count * 2, "BEGIN PRODUCT" + Environment.NewLine);
					orgStrings.Insert(2 + reactants.Count * 2, "END PRODUCT" + Environment.NewLine);
				}
				else
				{
					orgStrings.Insert(2 + reactants.Count * 2, "");
					orgStrings.Insert(2 + reactants.Count * 2, "");
				}
			}
			else
			{
				string s, e;
				s = "$MOL" + Environment.NewLine;
				e = "";
				orgStrings.Insert(1 + reactants.Count * 2 + pos * 2, s);
				orgStrings.Insert(1 + reactants.Count * 2 + pos * 2 + 1, e);
			}

			products.Insert(pos, product);
		}

		public void ReplaceReactant(MolFile reactant, int pos)
		{
			if (pos >= reactants.Count)
			{
				throw new ArgumentOutOfRangeException("pos", pos, "Reactant with the passed index does not exist");
			}

			// Only the molecule is swapped; its orgStrings pair stays as it is, since the molecule
			// count does not change.
			reactants[pos] = reactant;
		}

		public void ReplaceProduct(MolFile product, int pos)
		{
			if (pos >= products.Count)
			{
				throw new ArgumentOutOfRangeException("pos", pos, "Product with the passed index does not exist");
			}

			products[pos] = product;
		}

		/// <summary>
		/// The date and each molecule are copied through their own Clone, orgStrings entries go
		/// into a new collection, and actOrgString is shared by reference.
		/// </summary>
		public virtual object Clone()
		{
			RxnFile ret;
			ret = new RxnFile();
			ret.actOrgString = actOrgString;
			ret.comment = comment;
			ret.date = (MolRxnFileDate) date.Clone();
			ret.initials = initials;
			foreach (string s in orgStrings)
			{
				ret.orgStrings.Add(s);
			}
			foreach (MolFile mf in products)
			{
				ret.products.Add(mf.Clone());
			}
			ret.programName = programName;
			foreach (MolFile mf in reactants)
			{
				ret.reactants.Add(mf.Clone());
			}
			ret.reactionName = reactionName;
			ret.registryNumber = registryNumber;
			return ret;
		}
	}
}

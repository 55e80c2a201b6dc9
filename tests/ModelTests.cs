/*
 * Checks the editor's document model: how the container groups bonded atoms into fragments and
 * reports formula, bounds and average bond length; how an arrow splits lone fragments into
 * reactant and product; deep cloning; add, remove and replace events; and the PropertyBag that
 * filters object properties for the grid and rejects values out of range. Atom and Bond build the
 * data. Each fixture calls InitializeFragments after its last change to atoms or bonds and before
 * asking about fragments, and the bond deletion case calls it again after changing the bonds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using Xunit;

namespace drataTix.Tests
{
    // The editor's document model (009 ObjectData): the container, its fragments, geometry,
    // reactions, copies and events, and the property grid's view of the object data.
    public class ModelTests
    {
        /// <summary>
        /// The element is chosen by its index; the formulas below show 6, 7 and 8 giving C, N and
        /// O.
        /// </summary>
        internal static PSEAtomData Atom(int pseIndex, float x, float y)
        {
            PSEAtomData atom = new PSEAtomData();
            atom.Atom = new PSEAtomData.PSEAtom(pseIndex);
            atom.Position = new PointF(x, y);
            return atom;
        }

        /// <summary>
        /// The bond gets both atoms before it is added to the container.
        /// </summary>
        internal static BondData Bond(ObjectDataContainer container, AbstractAtomBaseData first, AbstractAtomBaseData second)
        {
            BondData bond = new BondData();
            bond.SetAtoms(first, second);
            container.Add(bond);
            return bond;
        }

        // ethanol C(0,0)-C(1,0)-O(1,2) and a methane C(5,5)
        private static ObjectDataContainer EthanolAndMethane(out BondData carbonOxygen)
        {
            ObjectDataContainer container = new ObjectDataContainer();
            PSEAtomData c1 = Atom(6, 0, 0), c2 = Atom(6, 1, 0), o = Atom(8, 1, 2), methane = Atom(6, 5, 5);
            foreach (PSEAtomData atom in new[] { c1, c2, o, methane })
                container.Add(atom);
            Bond(container, c1, c2);
            carbonOxygen = Bond(container, c2, o);
            container.InitializeFragments();
            return container;
        }

        [Fact]
        public void ContainerSplitsFragmentsAndAnswersFormulaAndGeometry()
        {
            BondData carbonOxygen;
            ObjectDataContainer container = EthanolAndMethane(out carbonOxygen);

            // The three bonded atoms form one fragment, and the lone methane carbon forms the
            // other.
            Assert.Equal(2, container.Fragments.Count);
            Assert.Equal(container.Atoms[0].Fragment, container.Atoms[2].Fragment);
            Assert.NotEqual(container.Atoms[0].Fragment, container.Atoms[3].Fragment);
            // Hydrogens are filled in, and fragments are joined with '*' in the order their atoms
            // were added.
            Assert.Equal("C2H6O*CH4", container.GetFormula());
            // The rectangle spans the atom positions from (0,0) to (5,5), giving width 5 and
            // height 5.
            Assert.Equal(new System.Drawing.RectangleF(0, 0, 5, 5), container.BoundingRectangle);
            // The two bonds have lengths 1 and 2, so the average is 1.5.
            Assert.Equal(1.5f, container.AverageBondLength, 4);
            Assert.False(container.IsReaction);

            // as the bond deletion does it
            container.Remove(carbonOxygen);
            // Detaching the bond from its atoms is needed as well; after the fragments are
            // initialized again, the oxygen stands alone and becomes water.
            carbonOxygen.SetAtoms(null, null);
            container.InitializeFragments();
            Assert.Equal(3, container.Fragments.Count);
            Assert.Equal(3, container.FragmentObjects.Length);
            Assert.Equal("C2H6*H2O*CH4", container.GetFormula());
        }

        [Fact]
        public void ReactionGivesItsReactantAndProductFragments()
        {
            ObjectDataContainer container = new ObjectDataContainer();
            // Two lone atoms are placed at x = 0 and x = 10, and an arrow runs from x = 3 to x = 7
            // between them.
            PSEAtomData reactant = Atom(8, 0, 0), product = Atom(7, 10, 0);
            container.Add(reactant);
            container.Add(product);
            ArrowData arrow = new ArrowData();
            arrow.EndPosition = new PointF(3, 0);
            arrow.HeadPosition = new PointF(7, 0);
            container.Add(arrow);
            container.InitializeFragments();

            Assert.True(container.IsReaction);
            Assert.Equal(2, container.ReactionFragments.Length);
            Reactions reactions = new Reactions(container);
            // The atom before the arrow's end is the reactant, and the one past its head is the
            // product.
            Assert.Equal(Reactions.Roles.Reactant, reactions.FindRole(reactant));
            Assert.Equal(Reactions.Roles.Product, reactions.FindRole(product));
            // A reaction formula joins the sides with "-->", filling O to H2O and N to H3N.
            Assert.Equal("H2O-->H3N", container.GetFormula());
        }

        [Fact]
        public void CloneIsEqualAndIndependent()
        {
            BondData carbonOxygen;
            ObjectDataContainer container = EthanolAndMethane(out carbonOxygen);

            // Clone returns object, hence the cast.
            ObjectDataContainer clone = (ObjectDataContainer)container.Clone();

            Assert.Equal(container.GetFormula(), clone.GetFormula());
            Assert.Equal(2, clone.Fragments.Count);
            Assert.Equal(container.BoundingRectangle, clone.BoundingRectangle);
            for (int i = 0; i < container.Atoms.Count; i++)
            {
                Assert.NotSame(container.Atoms[i], clone.Atoms[i]);
                Assert.True(container.Atoms[i].ContentEquals(clone.Atoms[i]));
            }
            // Bonds[1] is the C-O bond. Its first atom must be the clone's own second carbon, not
            // the original's, for the copy to be independent.
            Assert.Same(clone.Atoms[1], clone.Bonds[1].FirstAtom);

            clone.Atoms[0].Position = new PointF(-3, -3);
            clone.Remove(clone.Bonds[0]);
            // Moving and unbonding in the clone leaves the original's position and its two bonds
            // as they were.
            Assert.Equal(new PointF(0, 0), container.Atoms[0].Position);
            Assert.Equal(2, container.BondCount);
        }

        [Fact]
        public void EventsFireOncePerObject()
        {
            ObjectDataContainer container = new ObjectDataContainer();
            List<string> events = new List<string>();
            container.ObjectDataAdded += (s, e) => events.Add("added " + e.ObjectData.MainObjectType);
            container.ObjectDataRemoved += (s, e) => events.Add("removed " + e.ObjectData.MainObjectType);
            container.ObjectDataReplaced += (s, e) => events.Add("replaced " + e.NewReference.MainObjectType);
            PSEAtomData atom = Atom(6, 0, 0);
            PlusData plus = new PlusData();

            container.Add(atom);
            // The second Add of the same atom raises no event.
            container.Add(atom);
            // Replace reports the new reference. After it, the atom is no longer in the container,
            // so its Remove raises nothing, and neither does the second Remove of the plus.
            container.Replace(atom, plus);
            container.Remove(atom);
            container.Remove(plus);
            container.Remove(plus);

            Assert.Equal(new[] { "added Atom", "replaced Plus", "removed Plus" }, events);
        }

        private static string[] Shown(object data, params string[] filterOptions)
        {
            // The two leading arguments are null, and the filter options decide which properties
            // are listed.
            PropertyBag bag = new PropertyBag(null, null, filterOptions);
            bag.addObject(data);
            return bag.Properties.Cast<PropertySpec>().Select(p => p.Name).ToArray();
        }

        [Fact]
        public void PropertyBagFiltersAtomAndBondPropertiesAndRefusesValuesOutOfRange()
        {
            PSEAtomData atom = Atom(6, 0, 0);
            string[] all = Shown(atom);
            string[] accord = Shown(atom, "AccordDraw", "NoPositions", "NoHotspots");
            Assert.Contains("Position", all);
            Assert.Contains("IsHotSpot", all);
            Assert.Contains("Charge", all);
            Assert.DoesNotContain("Position", accord);
            Assert.DoesNotContain("IsHotSpot", accord);
            Assert.Contains("Charge", accord);
            // AccordDraw hides at least one more property besides Position and IsHotSpot, so at
            // least three fewer are listed.
            Assert.True(accord.Length < all.Length - 2);

            BondData bond = new BondData();
            Assert.Contains("IsHotSpot", Shown(bond));
            Assert.DoesNotContain("IsHotSpot", Shown(bond, "NoHotspots"));
            // The bond's reacting-centre status stays visible under AccordDraw.
            Assert.Contains("ReactingCenterStatus", Shown(bond, "AccordDraw"));

            PropertyBag bag = new PropertyBag(null, null, null);
            bag.addObject(atom);
            PropertyDescriptor charge = ((ICustomTypeDescriptor)bag).GetProperties()["Charge"];
            // Setting through the bag's descriptor reaches the wrapped atom.
            charge.SetValue(bag, 2);
            Assert.Equal(2, atom.Charge);
            Assert.Throws<ArgumentOutOfRangeException>(() => charge.SetValue(bag, 16));

            ReactionConfiguration configuration = new ReactionConfiguration();
            bag = new PropertyBag(null, null, null);
            bag.addObject(configuration);
            PropertyDescriptor plusLength = ((ICustomTypeDescriptor)bag).GetProperties()["PlusLength"];
            Assert.Throws<ArgumentOutOfRangeException>(() => plusLength.SetValue(bag, 1000f));
            // A refused value leaves the configuration's length at 10.
            Assert.Equal(10f, configuration.PlusLength);
        }
    }
}

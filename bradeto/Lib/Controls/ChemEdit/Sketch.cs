using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Drawing;
using System.Drawing.Imaging;

using System.Resources;

using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Parsers;
using bradeto.Lib.Classes.Chem.Data.Writers;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Windows;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Clipboard;
using bradeto.Lib.Controls.ChemEdit.DataTransfer;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML.Import;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import;
using bradeto.Lib.Controls.ChemEdit.Factories;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Selections;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Containers;

using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit
{
    #region Sketch

    /// <summary>
    /// Main class of ecEditor - represents a sketch where the chemical
    /// structure is drawn. The <see cref="ObjectData.AbstractObjectData"/>
    /// objects belong to the model, the
    /// <see cref="Visualization.AbstractVisualObject"/> objects are the
    /// visualization of the data.
    /// </summary>
    public sealed class Sketch
    {
        #region Construction and Configuration
        #region Public methods
        /// <summary>
        /// Default constructor using a given <see cref="SketchConfiguration"/>.
        /// </summary>
        /// <param name="sketchConfig">Reference to the
        /// <see cref="SketchConfiguration"/>.
        /// </param>
        public Sketch(SketchConfiguration sketchConfig)
        {
            // The configuration is set first. The data container must exist before the visual
            // container, because CreateMainVisualObjectContainer passes MainDataObjectContainer.
            sketchConfiguration = sketchConfig;

            // create all necessary containers
            CreateMainDataObjectContainer();
            // The factory is created afterwards. Both containers are empty at this point, so no
            // Added event can reach RegisterObjectDataObject before the factory exists.
            CreateMainVisualObjectContainer();

            // create the factories
            visualObjectFactory = new VisualObjectFactory(this);
        }

        /// <summary>
        /// Factory creating the visual objects for the object data objects.
        /// </summary>
        private VisualObjectFactory visualObjectFactory;
        #endregion

        #region Sketch Events
        // event raised when the configuration of this instance is changed
        private EventHandler configurationChanged;
        /// <summary>
        /// Event occurring after the configuration of this instance changed. The
        /// corresponding delegate has the form
        /// void (object sender, EventArgs e).
        /// </summary>
        public event EventHandler ConfigurationChanged
        {
            add
            {
                configurationChanged += value;
            }
            remove
            {
                configurationChanged -= value;
            }
        }
        /// <summary>
        /// Standard method to raise the <see cref="ConfigurationChanged"/>
        /// event - override to raise the event from a derived class (descendent
        /// class) of this.
        /// </summary>
        /// <param name="e">Those event arguments.</param>
        private void OnConfigurationChanged(EventArgs e)
        {
            if (configurationChanged != null)
            {
                configurationChanged(this, e);
            }
        }
        #endregion

        #region Configuration
        // holds the configurations
        private SketchConfiguration sketchConfiguration = null;
        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        public SketchConfiguration Configuration
        {
            get
            {
                return sketchConfiguration;
            }
            set
            {
                // Assigning the configuration does not recalculate anything. It raises
                // ConfigurationChanged every time, even if the same instance is assigned. The
                // internal configuration accessors read through to the current value.
                sketchConfiguration = value;
                OnConfigurationChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Gets the configuration of the atoms (internal use).
        /// </summary>
        internal AtomConfiguration AtomConfiguration
        {
            get
            {
                return sketchConfiguration.AtomConfiguration;
            }
        }
        /// <summary>
        /// Gets the configuration of the bonds (internal use).
        /// </summary>
        internal BondConfiguration BondConfiguration
        {
            get
            {
                return sketchConfiguration.BondConfiguration;
            }
        }
        /// <summary>
        /// Gets the configuration of the brackets (internal use).
        /// </summary>
        internal BracketConfiguration BracketConfiguration
        {
            get
            {
                return sketchConfiguration.BracketConfiguration;
            }
        }
        /// <summary>
        /// Gets the configuration of reactions (internal use).
        /// </summary>
        internal ReactionConfiguration ReactionConfiguration
        {
            get
            {
                return sketchConfiguration.ReactionConfiguration;
            }
        }
        /// <summary>
        /// Gets the configuration of fragments (internal use).
        /// </summary>
        internal FragmentConfiguration FragmentConfiguration
        {
            get
            {
                return sketchConfiguration.FragmentConfiguration;
            }
        }
        #endregion
        #endregion

        #region Internal Architecture
        /// <summary>
        /// Allows all objects of the sketch access to all of its
        /// <see cref="ObjectData.AbstractObjectData"/> objects (model).
        /// </summary>
        internal ObjectDataContainer MainDataObjectContainer
        {
            get
            {
                return mainDataObjectContainer;
            }
        }

        /// <summary>
        /// Returns a clone of the main <see cref="ObjectDataContainer"/> (must be
        /// used for copy and paste to the clipboard).
        /// </summary>
        /// <returns>The main object data container of this Sketch.</returns>
        public ObjectDataContainer GetMainDataObjectContainerCopy()
        {
            return (ObjectDataContainer)mainDataObjectContainer.Clone();
        }

        /// <summary>
        /// Get the visual object for a given object data reference.
        /// </summary>
        /// <param name="obj">The object data reference.</param>
        /// <returns>The corresponding visual object or null, if it doesn't
        /// exist.</returns>
        internal AbstractVisualObject GetVisualObjectOf(AbstractObjectData obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Hashtable.Contains tests keys. An object that was never registered, or whose factory
            // returned null, yields null.
            if (dataVisualMapping.Contains(obj))
            {
                return (AbstractVisualObject)dataVisualMapping[obj];
            }
            return null;
        }

        #region Data
        /// <summary>
        /// Container to store all <see cref="ObjectData.AbstractObjectData"/> objects
        /// (model).
        /// </summary>
        private ObjectDataContainer mainDataObjectContainer;
        /// <summary>
        /// Mapping of the model and the visual objects.
        /// </summary>
        private Hashtable dataVisualMapping;

        /// <summary>
        /// Creates the <see cref="mainDataObjectContainer"/> and binds the event
        /// handlers (this object function as a listener).
        /// </summary>
        private void CreateMainDataObjectContainer()
        {
            // Create the object data container
            mainDataObjectContainer = new ObjectDataContainer();

            // The mapping is keyed by data object reference and is created together with the
            // container whose events fill it.
            dataVisualMapping = new Hashtable();

            // register data changed - event handler
            mainDataObjectContainer.ObjectDataAdded += new ObjectDataAddedEventHandler(
                mainDataObjectContainer_ObjectDataAdded);
            mainDataObjectContainer.ObjectDataRemoved += new ObjectDataRemovedEventHandler(
                mainDataObjectContainer_ObjectDataRemoved);
            mainDataObjectContainer.ObjectDataReplaced += new ObjectDataReplacedEventHandler(
                mainDataObjectContainer_ObjectDataReplaced);
        }
        /// <summary>
        /// EventHandler for an <see cref="ObjectDataContainer.ObjectDataAdded" />
        /// event - updates the visualization.
        /// </summary>
        /// <param name="sender">Sender of the event (the data object container).
        /// </param>
        /// <param name="e">The event parameters.</param>
        private void mainDataObjectContainer_ObjectDataAdded(object sender,
                                                             ObjectDataEventArgs e)
        {
            // notify the object changed event
            RegisterObjectDataObject(e.ObjectData);
            // The object is registered first so that its visual object is in dataVisualMapping.
            // CheckVisualDependencies looks it up there and returns early without it.
            OnSketchChanged(EventArgs.Empty);
            CheckVisualDependencies(e.ObjectData);
        }

        /// <summary>
        /// Registers an object data object for use.
        /// </summary>
        /// <param name="objectData">The object data object to register.</param>
        private void RegisterObjectDataObject(AbstractObjectData objectData)
        {
            if (objectData == null)
            {
                return;
            }

            // add an event handler to keep track of data changes
            objectData.ObjectDataChanged += new ObjectDataChangedEventHandler(
                ObjectDataChanged);
            // Every registered data object is subscribed to the sketch's private
            // ObjectDataReferenceChanged event. A replacement is therefore announced to all of
            // them, not just to the objects that hold a reference.
            this.ObjectDataReferenceChanged += new ObjectDataReferenceChangedEventHandler(
                objectData.ObjectDataReferenceChanged);

            // create the visual object
            AbstractVisualObject visualObject = visualObjectFactory.Create(objectData);
            // If the factory yields no visual object, the data object stays subscribed to both
            // events but gets no mapping entry. Later lookups for it return null, and the null
            // checks elsewhere skip it.
            if (visualObject == null)
            {
                return;
            }

            // setup the listeners for visual dependencies
            List<AbstractVisualObject> visualDependents
                = visualObject.ListenForChangesOf;
            if (visualDependents != null)
            {
                foreach (AbstractVisualObject visualDependent in visualDependents)
                {
                    AddVisualObjectReferenceChangedListener(visualObject,
                                                            visualDependent);
                }
            }

            // we got a new visual object
            dataVisualMapping.Add(objectData, visualObject);
            mainVisualObjectContainer.Add(visualObject);
            // New visual objects are only queued here. They get geometry on the next Calculate or
            // CalculateAll.
            calculationObjects.Add(visualObject);
        }

        /// <summary>
        /// EventHandler for an <see cref="ObjectDataContainer.ObjectDataRemoved" />
        /// event - updates the visualization.
        /// </summary>
        /// <param name="sender">Sender of the event (the data object container).
        /// </param>
        /// <param name="e">The event parameters.</param>
        private void mainDataObjectContainer_ObjectDataRemoved(object sender,
                                                               ObjectDataEventArgs e)
        {
            // Dependents must be checked before unregistering. Unregistering drops the mapping
            // entry, and after that GetVisualObjectOf returns null, so the dependents of the
            // removed object would never be rebuilt.
            CheckVisualDependencies(e.ObjectData);
            UnregisterObjectDataObject(e.ObjectData);
            OnSketchChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Unregisters an object data object for use (cleanup).
        /// </summary>
        /// <param name="objectData">The object data object to unregister.</param>
        private void UnregisterObjectDataObject(AbstractObjectData objectData)
        {
            if (objectData == null)
            {
                return;
            }

            // Removing a freshly created delegate works because delegate equality compares target
            // and method, not instance identity.
            objectData.ObjectDataChanged -= new ObjectDataChangedEventHandler(
                ObjectDataChanged);
            this.ObjectDataReferenceChanged -= new ObjectDataReferenceChangedEventHandler(
                objectData.ObjectDataReferenceChanged);

            // The Hashtable indexer returns null for a missing key. Data objects that never got a
            // visual object leave here, after their event handlers have been detached.
            AbstractVisualObject visualObject = (AbstractVisualObject)dataVisualMapping[
                                                    objectData];
            if (visualObject == null)
            {
                return;
            }

            // we lost a visual object
            InvalidateVisualObject(visualObject);
            if (calculationObjects.Contains(visualObject))
            {
                calculationObjects.Remove(visualObject);
            }
            dataVisualMapping.Remove(objectData);
            mainVisualObjectContainer.Remove(visualObject);

            // setup the listeners for visual dependencies
            List<AbstractVisualObject> visualDependents
                = visualObject.ListenForChangesOf;
            if (visualDependents != null)
            {
                foreach (AbstractVisualObject visualDependent in visualDependents)
                {
                    // Only the registrations this object made as a listener are removed here.
                    // Entries where other objects listen for this object are left in
                    // notifyOnVisualObjectReferenceChanged.
                    RemoveVisualObjectReferenceChangedListener(visualObject,
                                                               visualDependent);
                }
            }
        }

        /// <summary>
        /// Checks and updates visual dependencies.
        /// </summary>
        /// <param name="parentObject">The data object who's visual dependents need
        /// checking.</param>
        private void CheckVisualDependencies(AbstractObjectData parentObject)
        {
            if (parentObject == null)
            {
                return;
            }

            // find the corresponding visual object
            AbstractVisualObject visualObject = GetVisualObjectOf(parentObject);
            if (visualObject == null)
            {
                return;
            }

            // visual dependents
            IEnumerable<AbstractObjectData> visualDependents
                = visualObject.VisualDependentObjects;
            if (visualDependents == null)
            {
                return;
            }

            // recreate them
            foreach (AbstractObjectData dependent in visualDependents)
            {
                // Each dependent gets a new visual object through unregister and register.
                // Registering queues it for calculation and re-adds its listener registrations.
                UnregisterObjectDataObject(dependent);
                RegisterObjectDataObject(dependent);
            }
        }

        /// <summary>
        /// EventHandler for an <see cref="ObjectDataContainer.ObjectDataReplaced" />
        /// event - updates the visualization.
        /// </summary>
        /// <param name="sender">Sender of the event (the data object container).
        /// </param>
        /// <param name="e">The event parameters.</param>
        private void mainDataObjectContainer_ObjectDataReplaced(object sender,
                                                                ObjectDataReplacedEventArgs e)
        {
            // The old reference is detached before the event is raised, so only the new reference
            // and the other registered objects receive ObjectDataReferenceChanged and can swap
            // their references.
            UnregisterObjectDataObject(e.OldReference);
            RegisterObjectDataObject(e.NewReference);
            OnObjectDataReferenceChanged(new ObjectDataReferenceChangedEventArgs(
                                             e.OldReference,
                                             e.NewReference));
            OnSketchChanged(EventArgs.Empty);
        }
        #endregion

        #region Events
        /// <summary>
        /// EventHandler for an <see cref="AbstractObjectData.ObjectDataChanged" />
        /// event - updates the visualization.
        /// </summary>
        /// <param name="sender">Sender of the event (the object data).</param>
        /// <param name="e">The event parameters.</param>
        private void ObjectDataChanged(object sender, ObjectDataChangedEventArgs e)
        {
            // The result is null for data objects without a visual object. InvalidateVisualObject
            // and the checks below accept null.
            AbstractVisualObject visualObject = (AbstractVisualObject)dataVisualMapping[
                                                    e.ChangedObjectData];
            // Invalidation comes before any recreation or recalculation, so the area of the old
            // geometry is still the one repainted.
            InvalidateVisualObject(visualObject);

            // notify needed recalculations
            if (!calculationObjects.Contains(visualObject)
                &&
                (visualObject != null))
            {
                calculationObjects.Add(visualObject);
            }

            // needs a recreation of the visual object?
            if ((visualObject != null) && visualObject.ForceRecreateOnChange)
            {
                // Recreation replaces the visual object and the mapping entry. The data object
                // keeps its event subscriptions, and CheckVisualDependencies afterwards finds the
                // new visual object.
                RecreateVisualObject(visualObject, e.ChangedObjectData);
            }
            CheckVisualDependencies(e.ChangedObjectData);

            // notify the object changed event
            OnSketchChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Recreates a <see cref="AbstractVisualObject"/> (from a given
        /// <see cref="AbstractObjectData"/> object).
        /// </summary>
        /// <param name="OldVisualObject">The old visual object to replace.</param>
        /// <param name="ObjectData">The data object to recreate the visual
        /// object from.</param>
        private void RecreateVisualObject(AbstractVisualObject OldVisualObject,
                                          AbstractObjectData ObjectData)
        {
            // clean up the old visual object
            // setup the listeners for visual dependencies
            List<AbstractVisualObject> visualDependents
                = OldVisualObject.ListenForChangesOf;
            // The old object's own listener registrations are dropped. Registrations by others
            // listening for the old object are moved by OnVisualObjectReferenceChanged at the end.
            if (visualDependents != null)
            {
                foreach (AbstractVisualObject visualDependent in
                         visualDependents)
                {
                    RemoveVisualObjectReferenceChangedListener(
                        OldVisualObject, visualDependent);
                }
            }
            mainVisualObjectContainer.Remove(OldVisualObject);
            // The old object is taken out of the calculation queue so it is not calculated after
            // being replaced.
            if (calculationObjects.Contains(OldVisualObject))
            {
                calculationObjects.Remove(OldVisualObject);
            }

            // create new visual object
            AbstractVisualObject NewVisualObject = visualObjectFactory.Create(
                                                       ObjectData);
            // When the factory yields nothing, the method returns with the old object already out
            // of the container and the calculation list. The mapping still holds the old object,
            // and no listeners are notified.
            if (NewVisualObject == null)
            {
                return;
            }
            calculationObjects.Add(NewVisualObject);

            // setup the listeners for visual dependencies
            visualDependents = NewVisualObject.ListenForChangesOf;
            if (visualDependents != null)
            {
                foreach (AbstractVisualObject visualDependent in visualDependents)
                {
                    AddVisualObjectReferenceChangedListener(NewVisualObject,
                                                            visualDependent);
                }
            }
            // The indexer setter overwrites an existing key. Add would throw here, because the
            // data object is already mapped.
            dataVisualMapping[ObjectData] = NewVisualObject;
            mainVisualObjectContainer.Add(NewVisualObject);

            // notify visual objects that replace their VisualObject
            OnVisualObjectReferenceChanged(OldVisualObject, NewVisualObject);
        }
        #endregion

        #region Linking
        /// <summary>
        /// EventHandler for an <see cref="ObjectDataReferenceChanged"/>
        /// event - updates the visualization.
        /// </summary>
        private event ObjectDataReferenceChangedEventHandler ObjectDataReferenceChanged;
        /// <summary>
        /// Standard method to raise the <see cref="ObjectDataReferenceChanged"/>
        /// event - override to raise the event from a derived class (descendent
        /// class) of this.
        /// </summary>
        /// <param name="e">Those event arguments.</param>
        private void OnObjectDataReferenceChanged(ObjectDataReferenceChangedEventArgs
                                                  e)
        {
            if (ObjectDataReferenceChanged != null)
            {
                ObjectDataReferenceChanged(this, e);
            }
        }
        #endregion
        #endregion

        #region Visual Architecture
        /// <summary>
        /// Invalidates a visual object (called when it changes).
        /// </summary>
        /// <param name="visualObject">The visual object to invalidate.</param>
        internal void InvalidateVisualObject(AbstractVisualObject visualObject)
        {
            if (visualObject == null)
            {
                return;
            }
            // raise the "Invalidate Event" only if the Visual Object no longer
            // represents the ObjectData
            if (visualObject.Calculated)
            {
                Invalidate(visualObject.InvalidationRectangle);
            }
        }

        /// <summary>
        /// Allows all objects of the sketch access to all of its
        /// <see cref="AbstractVisualObject"/> objects.
        /// </summary>
        internal VisualObjectContainer MainVisualObjectContainer
        {
            get
            {
                return mainVisualObjectContainer;
            }
        }
        /// <summary>
        /// Container to store all <see cref="AbstractVisualObject"/> objects.
        /// </summary>
        private VisualObjectContainer mainVisualObjectContainer;

        #region Construction
        /// <summary>
        /// Creates the <see cref="mainVisualObjectContainer" />.
        /// </summary>
        private void CreateMainVisualObjectContainer()
        {
            // Create the object data container
            mainVisualObjectContainer = new VisualObjectContainer(this, MainDataObjectContainer);
        }
        #endregion

        #region Calculation
        /// <summary>
        /// The visual objects that have to be recalculated.
        /// </summary>
        private List<AbstractVisualObject> calculationObjects = new List<AbstractVisualObject>();

        #region VisualObjectReferenceChanged
        /// <summary>
        /// A mapping of all <see cref="AbstractVisualObject"/> objects which contain
        /// references that may change to the other objects that have to hold those
        /// references and register them - this implements the event based reference
        /// updating of the visual objects. The key of the hashtable are the
        /// <see cref="AbstractVisualObject"/> objects that may change, the value are
        /// the ArrayList of the <see cref="AbstractVisualObject"/> objects that hold
        /// those references (see <see cref="AbstractVisualObject.VisualObjectReferenceChanged"/>
        /// ).
        /// </summary>
        private Hashtable notifyOnVisualObjectReferenceChanged =
            new Hashtable();
        /// <summary>
        /// Adds an <see cref="AbstractVisualObject"/> to the list of listeners of
        /// an other <see cref="AbstractVisualObject"/> - that is the
        /// <see cref="AbstractVisualObject"/> which is to listen will request
        /// notification about changes of <paramref name="toListenFor"/>, which holds
        /// references to the <see cref="AbstractVisualObject"/> to be listened for.
        /// </summary>
        /// <param name="listener">The <see cref="AbstractVisualObject"/> that wants
        /// to be notified about changes.</param>
        /// <param name="toListenFor">The <see cref="AbstractVisualObject"/> that may
        /// change - implements update of references.</param>
        internal void AddVisualObjectReferenceChangedListener(AbstractVisualObject listener,
                                                              AbstractVisualObject toListenFor)
        {
            if ((listener == null) || (toListenFor == null))
            {
                return;
            }
            if (notifyOnVisualObjectReferenceChanged.ContainsKey(toListenFor))
            {
                // the visual object is already there -> just add listener
                ArrayList listenerList = (ArrayList)notifyOnVisualObjectReferenceChanged[
                                             toListenFor];
                // A listener added twice appears twice in the list. ArrayList.Remove removes only
                // the first occurrence.
                listenerList.Add(listener);
            }
            else
            {
                // no visual object in mapping -> create listeners list and add
                // mapping
                ArrayList listenerList = new ArrayList();
                listenerList.Add(listener);
                notifyOnVisualObjectReferenceChanged.Add(toListenFor,
                                                         listenerList);
            }
        }
        /// <summary>
        /// Removes the binding between two given <see cref="AbstractVisualObject"/>
        /// objects - that is the listener will not be notified about changes of
        /// <paramref name="toListenFor"/> any longer.
        /// </summary>
        /// <param name="listener">The <see cref="AbstractVisualObject"/> that wants
        /// to be notified about changes.</param>
        /// <param name="toListenFor">The <see cref="AbstractVisualObject"/> that may
        /// change - implements update of references.</param>
        internal void RemoveVisualObjectReferenceChangedListener(AbstractVisualObject
                                                                 listener,
                                                                 AbstractVisualObject
                                                                 toListenFor)
        {
            if (toListenFor == null)
            {
                return;
            }
            if (notifyOnVisualObjectReferenceChanged.ContainsKey(toListenFor))
            {
                // the visual object is there, so listeners may be there
                ArrayList listenerList = (ArrayList)notifyOnVisualObjectReferenceChanged[
                                             toListenFor];
                listenerList.Remove(listener);
                // Empty lists are dropped, so a key present in the table always has at least one
                // listener.
                if (listenerList.Count == 0)
                {
                    notifyOnVisualObjectReferenceChanged.Remove(toListenFor);
                }
            }
        }
        /// <summary>
        /// Will raise the <see cref="AbstractVisualObject.VisualObjectReferenceChanged"/>
        /// event in all listening <see cref="AbstractVisualObject"/> objects for
        /// which <paramref name="oldReference"/> was registered.
        /// </summary>
        /// <param name="oldReference">The old reference.</param>
        /// <param name="newReference">The new reference.</param>
        private void OnVisualObjectReferenceChanged(AbstractVisualObject oldReference,
                                                    AbstractVisualObject newReference)
        {
            if (notifyOnVisualObjectReferenceChanged.ContainsKey(oldReference))
            {
                ArrayList listeners = (ArrayList)notifyOnVisualObjectReferenceChanged[
                                          oldReference];
                // The listener list is rekeyed to the new visual object before the listeners are
                // notified. Later RemoveVisualObjectReferenceChangedListener calls made with the
                // new object then find the list.
                notifyOnVisualObjectReferenceChanged.Remove(oldReference);
                // Hashtable.Add throws if newReference is already a key, for example when another
                // object already listens for it.
                notifyOnVisualObjectReferenceChanged.Add(newReference, listeners);
                foreach (AbstractVisualObject listener in listeners)
                {
                    listener.VisualObjectReferenceChanged(oldReference, newReference);
                }
            }
        }
        #endregion
        #region Drawing and calculation

        /// <summary>
        /// Draws all <see cref="AbstractVisualObject"/> objects.
        /// </summary>
        private void DrawVisualObjects()
        {
            mainVisualObjectContainer.Draw();
        }
        /// <summary>
        /// Calculates all modified <see cref="AbstractVisualObject"/> objects.
        /// </summary>
        private void CalculateVisualObjects()
        {
            // get an array of all objects that have to be recalculated
            List<AbstractVisualObject> calcObjects = new List<AbstractVisualObject>();
            // Each queued object is expanded through its connected data objects, transitively.
            // Queuing one atom therefore recalculates its whole connected structure, not just that
            // atom.
            foreach (AbstractVisualObject toCalculate in calculationObjects)
            {
                AddCalculationObject(toCalculate, calcObjects);
            }

            // sort and calculate them using the CalculationOrderComparer
            ArrayList objList = new ArrayList(calcObjects);
            // The calculation order comes only from CalculationOrderComparer. ArrayList.Sort is
            // not stable, so objects the comparer treats as equal may be calculated in any order.
            objList.Sort(new CalculationOrderComparer());
            foreach (AbstractVisualObject visualObject in objList)
            {
                // The first pass invalidates before Calculate, so the area the object covered
                // before the change is repainted. InvalidateVisualObject does nothing for objects
                // not yet calculated.
                InvalidateVisualObject(visualObject);
                visualObject.Calculate();
            }
            // The second pass runs only after every queued object is calculated, so each
            // invalidation uses the final rectangle, even when calculating a later object changed
            // an earlier one.
            foreach (AbstractVisualObject visualObject in objList)
            {
                InvalidateVisualObject(visualObject);
            }

            // recalculate the bounding shape of the container and clear the list
            // of objects to calculate
            mainVisualObjectContainer.SetBoundingShape();
            calculationObjects.Clear();
        }
        /// <summary>
        /// Adds an<see cref="AbstractVisualObject"/> for calculation, that is adds
        /// the object and "traces up the chain" to get all dependent objects. The
        /// visual connection between the objects is defined by the
        /// <see cref="AbstractVisualObject.ObjectDataObject"/> of the
        /// visual object and its connections.
        /// </summary>
        /// <param name="visualObject">The object to be calculated.</param>
        /// <param name="calcObjects">The objects that are to be calculated - add the
        /// necessary objects here. This parameter will be passed recursively.</param>
        private void AddCalculationObject(AbstractVisualObject visualObject,
                                          List<AbstractVisualObject> calcObjects)
        {
            if ((visualObject == null) || (calcObjects == null))
            {
                return;
            }
            // This check stops the recursion on cycles, for example atom, bond, atom, bond back to
            // the first atom. List.Contains is linear, so expansion costs O(n²) in the size of the
            // connected structure.
            if (calcObjects.Contains(visualObject))
            {
                return;
            }

            // add the visual object and all its connections
            calcObjects.Add(visualObject);
            AbstractVisualObject connVisObj;
            foreach (AbstractObjectData connection in
                     visualObject.ObjectData.ConnectedObjects)
            {
                if (connection != null)
                {
                    // The Hashtable indexer returns null for a connected data object that has no
                    // visual object. The recursive call then returns at its null check.
                    connVisObj = (AbstractVisualObject)dataVisualMapping[
                                     connection];
                    AddCalculationObject(connVisObj, calcObjects);
                }
            }
        }

        /// <summary>
        /// Recalculates all <see cref="AbstractVisualObject"/> objects.
        /// </summary>
        private void CalculateAllVisualObjects()
        {
            // Sort the visual objects using the CalculationOrderComparer
            ArrayList sortedList = new ArrayList(
                mainVisualObjectContainer.ContainedVisualObjects);
            sortedList.Sort(new CalculationOrderComparer());
            foreach (AbstractVisualObject visualObject in sortedList)
            {
                // This path raises no invalidation. Callers repaint as needed after the Calculated
                // event.
                visualObject.Calculate();
            }
            calculationObjects.Clear();
            mainVisualObjectContainer.SetBoundingShape();
        }
        #endregion
        #endregion
        #endregion

        #region Sketch Events
        // event raised when the sketch changes somehow
        private EventHandler sketchChanged;
        /// <summary>
        /// Event occurring whenever something in the sketch changes. (Raised when
        /// <see cref="AbstractObjectData.ObjectDataChanged" /> and
        /// <see cref="ObjectDataContainer.ObjectDataAdded" />/
        /// <see cref="ObjectDataContainer.ObjectDataRemoved" />/
        /// <see cref="ObjectDataContainer.ObjectDataReplaced" />. The
        /// corresponding delegate has the form
        /// void (object sender, EventArgs e).
        /// </summary>
        public event EventHandler SketchChanged
        {
            add
            {
                sketchChanged += value;
            }
            remove
            {
                sketchChanged -= value;
            }
        }
        /// <summary>
        /// Standard method to raise the <see cref="SketchChanged"/> event -
        /// override to raise the event from a derived class (descendent class) of
        /// this.
        /// </summary>
        /// <param name="e">Those event arguments.</param>
        private void OnSketchChanged(EventArgs e)
        {
            if (sketchChanged != null)
            {
                sketchChanged(this, e);
            }
        }
        #endregion
        #region Graphics

        /// <summary>
        /// Gets the calculation <see cref="System.Drawing.Graphics" /> object,
        /// needed in <see cref="ObjectData.Bonds.HashBond" /> and
        /// <see cref="VisualObjectContainer.SetBoundingShape()" />.
        /// </summary>
        internal Graphics CalcGraphics
        {
            get
            {
                return calcGraphics;
            }
        }
        /// <summary>
        /// Graphics to calculate visual objects.
        /// </summary>
        private Graphics calcGraphics;

        /// <summary>
        /// Calculates all objects (independent from current modification state).
        /// </summary>
        /// <param name="calcGraphics">The drawing surface on which the calculations
        /// will be based.</param>
        public void CalculateAll(Graphics calcGraphics)
        {
            // The Graphics is stored before calculating because visual objects read it through
            // CalcGraphics while they calculate. The sketch keeps the reference after the call
            // returns.
            this.calcGraphics = calcGraphics;
            CalculateAllVisualObjects();
            OnCalculated(new SketchCalculatedEventArgs(this));
        }

        /// <summary>
        /// Calculates all modified objects.
        /// </summary>
        /// <param name="calcGraphics">The drawing surface on which the calculations
        /// will be based.</param>
        internal void Calculate(Graphics calcGraphics)
        {
            // This recalculates only queued objects and everything connected to them. CalculateAll
            // recalculates every contained object.
            this.calcGraphics = calcGraphics;
            CalculateVisualObjects();
            OnCalculated(new SketchCalculatedEventArgs(this));
        }

        // raised after a sketch was calculated
        private SketchCalculatedEventHandler calculated;
        /// <summary>
        /// Event occurring after all modified objects have been
        /// calculated. 
        /// </summary>
        internal event SketchCalculatedEventHandler Calculated
        {
            add
            {
                calculated += value;
            }
            remove
            {
                calculated -= value;
            }
        }
        /// <summary>
        /// Standard method to raise the <see cref="Calculated"/>
        /// event - override to raise the event from a derived class (descendent
        /// class) of this.
        /// </summary>
        /// <param name="e">Those event arguments.</param>
        private void OnCalculated(SketchCalculatedEventArgs e)
        {
            if (calculated != null)
            {
                calculated(this, e);
            }
        }

        /// <summary>
        /// Graphics to draw visual objects.
        /// </summary>
        private Graphics drawGraphics;
        /// <summary>
        /// The graphics object to draw visual objects on (internal use).
        /// </summary>
        internal Graphics DrawGraphics
        {
            get
            {
                return drawGraphics;
            }
        }
        /// <summary>
        /// Clipping rect.
        /// </summary>
        private Rectangle clipRect;
        /// <summary>
        /// The clipping rectangle used to draw the visual objects (internal use).
        /// </summary>
        internal Rectangle ClipRect
        {
            get
            {
                return clipRect;
            }
        }

        /// <summary>
        /// Draws all (visible) objects based on given graphics.
        /// </summary>
        /// <param name="g">The drawing surface on which the molecule will be
        /// drawn.</param>
        public void Draw(Graphics g)
        {
            drawGraphics = g;
            // A null clipRect means drawing is not limited to a region. The overload below sets
            // one.
            clipRect = null;
            Draw();
        }

        /// <summary>
        /// Draws all (visible) objects based on given graphics limited to the given
        /// clip region, which gains huge speed that is proportional to the size of
        /// the sketch.
        /// </summary>
        /// <param name="g">The drawing surface on which the molecule will be
        /// drawn.</param>
        /// <param name="clipRect">The clip region to draw the molecule in.
        /// </param>
        public void Draw(Graphics g,
                         System.Drawing.RectangleF clipRect)
        {
            drawGraphics = g;
            this.clipRect = new Rectangle(clipRect);
            Draw();
        }

        /// <summary>
        /// Draws all (visible) objects.
        /// </summary>
        private void Draw()
        {
            DrawVisualObjects();
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        /// <param name="g">The drawing surface on which the molecule will be
        /// drawn.</param>
        public void Print(Graphics g)
        {
            // Printing sets only drawGraphics, so clipRect keeps whatever the last Draw call left.
            drawGraphics = g;
            MainVisualObjectContainer.Print();
        }
        /// <summary>
        /// Gets the bounding rectangle of this instance.
        /// </summary>
        public System.Drawing.RectangleF BoundingRectangle
        {
            get
            {
                return (System.Drawing.RectangleF)mainVisualObjectContainer.BoundingRectangle.DrawingRectangle;
            }
        }

        /// <summary>
        /// Removes all objects from the sketch.
        /// </summary>
        public void Clear()
        {
            // Visual objects and handlers are torn down only through the ObjectDataRemoved events
            // the container raises for its contents.
            MainDataObjectContainer.Clear();
        }
        #endregion

        #region Defaults

        /// <summary>
        /// Sketch default position for loading/pasting/importing.
        /// </summary>
        public static PointF DefaultSketchLocation
        {
            get
            {
                const Single defaultSketchLocationOffset = 7.5F;
                const Single defaultSketchLocationMaximum = 250;

                // Every read of this property advances the shared position by 7.5 on both axes, so
                // successive opens are placed in a cascade. Starting from (25, 25), the first read
                // gives (32.5, 32.5). The 30th read gives (250, 250), since 250 is not above the
                // maximum. The 31st gives 257.5 on both axes, which is reset to (25, 25).
                Single x = defaultSketchLocation.X + defaultSketchLocationOffset;
                Single y = defaultSketchLocation.Y + defaultSketchLocationOffset;
                if (x > defaultSketchLocationMaximum)
                {
                    // reset X-Position
                    x = 25.0F;
                }
                if (y > defaultSketchLocationMaximum)
                {
                    // reset Y-Position
                    y = 25.0F;
                }
                defaultSketchLocation = new PointF(x, y);
                return defaultSketchLocation;
            }
        }
        /// <summary>
        /// This field is static and changed on read, so all Sketch instances share one cascade. No
        /// synchronization is done.
        /// </summary>
        private static PointF defaultSketchLocation = new PointF(25.0F, 25.0F);

        /// <summary>
        /// Border of exported bitmaps.
        /// </summary>
        private static readonly int BITMAPBORDER = 10;

        /// <summary>
        /// Location where pasted data is placed.
        /// </summary>
        internal static readonly PointF STANDARDPASTELOCATION = new PointF(50.0F, 50.0F);

        /// <summary>
        /// Bond length used when exporting MOL and RXN data.
        /// </summary>
        private const float ECHEMSKETCH_BOND_LENGTH_CM = 0.825F;
        #endregion

        #region Import and Export
        #region Open
        /// <summary>
        /// Opens a file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        /// <param name="format">Format of the file being opened.</param>
        public void Open(string filename, ImportableFormats format)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            // clear all objects
            Clear();

            switch (format)
            {
                case ImportableFormats.bradetoAccordXml:
                    OpenAccordXml(filename, DefaultSketchLocation);
                    break;
                case ImportableFormats.jalviMexSketch:
                    OpenJalviMexSketch(filename);
                    break;
                case ImportableFormats.MolFile:
                    OpenMolFile(filename, DefaultSketchLocation);
                    break;
                case ImportableFormats.RxnFile:
                    OpenRxnFile(filename, DefaultSketchLocation);
                    break;
            }
        }
        /// <summary>
        /// Opens a string.
        /// </summary>
        /// <param name="data">String data.</param>
        /// <param name="format">Format of the string being opened.</param>
        public void OpenString(string data, ImportableFormats format)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            // clear all objects
            Clear();

            switch (format)
            {
                case ImportableFormats.bradetoAccordXml:
                    OpenAccordXmlString(data, DefaultSketchLocation);
                    break;
                case ImportableFormats.jalviMexSketch:
                    OpenJalviMexSketchString(data);
                    break;
                case ImportableFormats.MolFile:
                    OpenMolFileString(data, DefaultSketchLocation);
                    break;
                case ImportableFormats.RxnFile:
                    OpenRxnFileString(data, DefaultSketchLocation);
                    break;
            }
        }

        /// <summary>
        /// Opens a JalviMexSketch file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        private void OpenJalviMexSketch(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            Stream FileStream = new FileStream(filename,
                                               FileMode.Open,
                                               FileAccess.Read,
                                               FileShare.Read);
            StreamReader txtReader = null;
            try
            {
                txtReader = new StreamReader(FileStream);
                OpenJalviMexSketchString(txtReader.ReadToEnd());
            }
            finally
            {
                if (txtReader != null)
                {
                    // Closing the StreamReader also closes the FileStream under it.
                    txtReader.Close();
                }
            }
        }
        /// <summary>
        /// Opens an JalviMexSketch string.
        /// </summary>
        /// <param name="data">String data.</param>
        private void OpenJalviMexSketchString(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            ChemSketchImport import = ChemSketchImport.Create(data);
            import.ImportLegacyFile += ImportLegacyChemSketchFile;

            // import container from string
            ObjectDataContainer container = import.Import();

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);
        }

        /// <summary>
        /// Imports a legacy ChemSketch file (obsolete XML format).
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ImportLegacyChemSketchFile(object sender,
                                                ChemSketchImport.ImportLegacyFileEventArgs e)
        {
            // ResourceManager(GetType()) looks up resources named after the Sketch type.
            ResourceManager rm = new ResourceManager(GetType());
            string message = rm.GetString("Warn_LegacyChemSketchImport");

            WarningOccurredEventArgs wea = new WarningOccurredEventArgs(
                ImportWarnings.LegacyFileImport,
                message,
                true);
            OnWarningOccurred(wea);
            // The import is cancelled only if a handler sets OperationAborted. OnWarningOccurred
            // reaches handlers only when WarningOccurred has subscribers.
            e.Cancel = wea.OperationAborted;
        }

        /// <summary>
        /// Opens an Accord file.
        /// </summary>
        /// <param name="filename">The path to the file.</param>
        /// <param name="location">The sketch-relative position to place the mol at.</param>
        private void OpenAccordXml(string filename, PointF location)
        {
            // Create the Streams:
            Stream FileStream = new FileStream(filename,
                                               FileMode.Open,
                                               FileAccess.Read,
                                               FileShare.Read);
            StreamReader txtReader = new StreamReader(FileStream);

            // import container from the input stream
            ObjectDataContainer container =
                AccordXmlImport.Import(txtReader, this.Configuration, location);

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);

            // closes the reader and the underlying stream
            txtReader.Close();
        }
        /// <summary>
        /// Opens an accord XML string.
        /// </summary>
        /// <param name="data">String data.</param>
        /// <param name="location">The sketch-relative position to place the mol at.</param>
        private void OpenAccordXmlString(string data, PointF location)
        {
            // import container from string
            ObjectDataContainer container = AccordXmlImport.Import(data,
                                                                   this.Configuration,
                                                                   location);

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);
        }

        /// <summary>
        /// Opens a mol file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        /// <param name="location">The sketch-relative position to place the mol at.</param>
        private ObjectDataContainer OpenMolFile(string filename,
                                                PointF location)
        {
            MolFile molFile = null;
            try
            {
                MolFileParseResult parseResult = MolFileParser.ParseMolFile(filename);
                molFile = parseResult.molFile;
            }
            catch (ParserException pe)
            {
                // Only ParserException is wrapped, so callers see a single ImportException type
                // for parse errors. Any other exception passes through unchanged.
                throw new ImportException(pe);
            }

            // The import scales to the configured default bond length, whereas the MOL and RXN
            // exports use ECHEMSKETCH_BOND_LENGTH_CM.
            ObjectDataContainer container = MolFileImport.Import(molFile,
                                                                 this.Configuration.BondConfiguration.BondDefaultLength,
                                                                 location);

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);
            // Open ignores this return value. The contents have already been added to the main
            // container.
            return container;
        }
        /// <summary>
        /// Opens a mol file string.
        /// </summary>
        /// <param name="data">String data.</param>
        /// <param name="location">The sketch-relative position to place the mol at.</param>
        private ObjectDataContainer OpenMolFileString(string data, PointF location)
        {
            MolFile molFile = null;
            try
            {
                MolFileParseResult parseResult = MolFileParser.ParseMolString(data);
                molFile = parseResult.molFile;
            }
            catch (ParserException pe)
            {
                throw new ImportException(pe);
            }

            ObjectDataContainer container = MolFileImport.Import(molFile,
                                                                 this.Configuration.BondConfiguration.BondDefaultLength,
                                                                 location);

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);
            return container;
        }

        /// <summary>
        /// Opens a rxn file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        /// <param name="location">The sketch-relative position to place the rxn at.</param>
        private ObjectDataContainer OpenRxnFile(string filename, PointF location)
        {
            RxnFile rxnFile = null;
            try
            {
                RxnFileParseResult parseResult = RxnFileParser.ParseRxnFile(filename);
                rxnFile = parseResult.rxnFile;
            }
            catch (ParserException pe)
            {
                throw new ImportException(pe);
            }

            ObjectDataContainer container =
                RxnFileImport.Import(
                    rxnFile,
                    this.Configuration.BondConfiguration.BondDefaultLength,
                    location,
                    this.Configuration.ReactionConfiguration.ComponentDistance,
                    this.Configuration.ReactionConfiguration.ArrowLength);

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);
            return container;
        }
        /// <summary>
        /// Opens a rxn file string.
        /// </summary>
        /// <param name="data">String data.</param>
        /// <param name="location">The sketch-relative position to place the rxn at.</param>
        private ObjectDataContainer OpenRxnFileString(string data, PointF location)
        {
            RxnFile rxnFile = null;
            try
            {
                RxnFileParseResult parseResult = RxnFileParser.ParseRxnString(data);
                rxnFile = parseResult.rxnFile;
            }
            catch (ParserException pe)
            {
                throw new ImportException(pe);
            }

            ObjectDataContainer container = RxnFileImport.Import(
                rxnFile,
                this.Configuration.BondConfiguration.BondDefaultLength,
                location,
                this.Configuration.ReactionConfiguration.ComponentDistance,
                this.Configuration.ReactionConfiguration.ArrowLength);

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);
            return container;
        }
        #endregion
        #region Save
        /// <summary>
        /// Saves a file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        /// <param name="format">Format of the file being saved.</param>
        public ObjectDataContainer Save(string filename, ExportableFormats format)
        {
            // The result starts as an empty container. Only the MOL and RXN paths replace it, with
            // the objects those formats could not take.
            ObjectDataContainer notExportedContainer = new ObjectDataContainer();
            switch (format)
            {
                case ExportableFormats.jalviMexSketch:
                    ExportJalviMexSketch(filename, this.MainDataObjectContainer);
                    break;
                case ExportableFormats.bradetoAccordXml:
                    ExportAccordXmlFile(filename, this.MainDataObjectContainer);
                    break;
                case ExportableFormats.MolFile:
                    notExportedContainer = ExportMolFile(filename, this.MainDataObjectContainer);
                    break;
                case ExportableFormats.RxnFile:
                    notExportedContainer = ExportRxnFile(filename, this.MainDataObjectContainer);
                    break;
                case ExportableFormats.WindowsMetafile:
                    ExportWindowsMetafile(filename, this.MainDataObjectContainer);
                    break;
                case ExportableFormats.EnhancedMetafile:
                    ExportEnhancedMetafile(filename, this.MainDataObjectContainer);
                    break;
                case ExportableFormats.Bmp:
                    ExportBitmap(filename, this.MainDataObjectContainer, ImageFormat.Bmp);
                    break;
                case ExportableFormats.Jpeg:
                    ExportBitmap(filename, this.MainDataObjectContainer, ImageFormat.Jpeg);
                    break;
                case ExportableFormats.Png:
                    ExportBitmap(filename, this.MainDataObjectContainer, ImageFormat.Png);
                    break;
                case ExportableFormats.Gif:
                    ExportBitmap(filename, this.MainDataObjectContainer, ImageFormat.Gif);
                    break;
            }

            return notExportedContainer;
        }
        /// <summary>
        /// Exports a file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        /// <param name="format">Format of the file being saved.</param>
        public ObjectDataContainer Export(string filename, ExportableFormats format)
        {
            ObjectDataContainer notExportedContainer = new ObjectDataContainer();
            ObjectDataContainer container = this.MainDataObjectContainer;
            switch (format)
            {
                case ExportableFormats.jalviMexSketch:
                    ExportJalviMexSketch(filename, container);
                    break;
                case ExportableFormats.bradetoAccordXml:
                    ExportAccordXmlFile(filename, container);
                    break;
                case ExportableFormats.MolFile:
                    notExportedContainer = ExportMolFile(filename, container);
                    break;
                case ExportableFormats.RxnFile:
                    notExportedContainer = ExportRxnFile(filename, container);
                    break;
                case ExportableFormats.WindowsMetafile:
                    ExportWindowsMetafile(filename, container);
                    break;
                case ExportableFormats.EnhancedMetafile:
                    ExportEnhancedMetafile(filename, container);
                    break;
                case ExportableFormats.Bmp:
                    ExportBitmap(filename, container, ImageFormat.Bmp);
                    break;
                case ExportableFormats.Jpeg:
                    ExportBitmap(filename, container, ImageFormat.Jpeg);
                    break;
                case ExportableFormats.Png:
                    ExportBitmap(filename, container, ImageFormat.Png);
                    break;
                case ExportableFormats.Gif:
                    ExportBitmap(filename, container, ImageFormat.Gif);
                    break;
            }
            return notExportedContainer;
        }
        /// <summary>
        /// Exports a string.
        /// </summary>
        /// <param name="data">String data.</param>
        /// <param name="format">Format of the string being saved.</param>
        public ObjectDataContainer ExportString(out string data, ExportableFormats format)
        {
            // Only the four text formats produce data. Any other format returns "" with an empty
            // container.
            data = "";
            ObjectDataContainer notExportedContainer = new ObjectDataContainer();
            ObjectDataContainer container = this.MainDataObjectContainer;
            switch (format)
            {
                case ExportableFormats.jalviMexSketch:
                    ExportJalviMexSketchString(out data, container);
                    break;
                case ExportableFormats.bradetoAccordXml:
                    ExportAccordXmlString(out data, container);
                    break;
                case ExportableFormats.MolFile:
                    notExportedContainer = ExportMolString(out data, container);
                    break;
                case ExportableFormats.RxnFile:
                    notExportedContainer = ExportRxnString(out data, container);
                    break;
            }
            return notExportedContainer;
        }

        /// <summary>
        /// Saves an JalviMexSketch document.
        /// </summary>
        /// <param name="filename">Filename to save to.</param>
        private void ExportJalviMexSketch(string filename, ObjectDataContainer container)
        {
            // FileMode.Create truncates an existing file. Closing the writer flushes it and closes
            // the stream.
            Stream FileStream = new FileStream(filename,
                                               FileMode.Create,
                                               FileAccess.Write,
                                               FileShare.None);
            StreamWriter txtWriter = new StreamWriter(FileStream);
            txtWriter.Write(ChemSketchExport.Export(container));
            txtWriter.Close();
        }
        /// <summary>
        /// Saves an JalviMexSketch file string.
        /// </summary>
        /// <param name="data">String data.</param>
        private void ExportJalviMexSketchString(out string data, ObjectDataContainer container)
        {
            data = ChemSketchExport.Export(container);
        }
        /// <summary>
        /// Saves an Accord XML file.
        /// </summary>
        /// <param name="FileName">The path to the file to save.</param>
        private void ExportAccordXmlFile(string FileName, ObjectDataContainer Container)
        {
            Stream FileStream = new FileStream(FileName,
                                               FileMode.Create,
                                               FileAccess.Write,
                                               FileShare.None);
            StreamWriter txtWriter = new StreamWriter(FileStream);
            txtWriter.Write(AccordXmlExport.Export(Container));
            txtWriter.Close();
        }
        /// <summary>
        /// Exports an Accord XML file string.
        /// </summary>
        /// <param name="Data">String data.</param>
        private void ExportAccordXmlString(out string Data, ObjectDataContainer Container)
        {
            Data = AccordXmlExport.Export(Container);
        }

        /// <summary>
        /// Determines if the current sketch can be exported to an RXN file.
        /// </summary>
        public bool IsReaction()
        {
            ObjectDataContainer container = this.MainDataObjectContainer;
            return container.IsReaction;
        }
        /// <summary>
        /// Determines if the current sketch can be exported to an MOL file.
        /// </summary>
        public bool CanExportToMolFile(ref ExportReasons reason)
        {
            reason = ExportReasons.Unknown;
            try
            {
                ObjectDataContainer container = this.MainDataObjectContainer;
                // A full export is run only to see whether it throws. Its result is discarded, so
                // the check costs as much as a real export.
                MolFileExport.Export(container); // will throw if not valid
                return true;
            }
            catch (ExportException mole)
            {
                reason = mole.Reason;
                return false;
            }
            catch
            {
                // Any exception other than ExportException is reported as ExportReasons.Unknown.
                reason = ExportReasons.Unknown;
                return false;
            }
        }
        /// <summary>
        /// Determines if the current sketch can be exported to an RXN file.
        /// </summary>
        public bool CanExportToRxnFile(ref ExportReasons reason)
        {
            reason = ExportReasons.Unknown;
            try
            {
                ObjectDataContainer container = this.MainDataObjectContainer;
                RxnFileExport.Export(container); // will throw if not valid
                return true;
            }
            catch (ExportException rfee)
            {
                reason = rfee.Reason;
                return false;
            }
            catch
            {
                reason = ExportReasons.Unknown;
                return false;
            }
        }

        /// <summary>
        /// Exports an MOL file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        private ObjectDataContainer ExportMolFile(string filename, ObjectDataContainer container)
        {
            ObjectDataContainer notExportedContainer = null;

            // The export uses the fixed ECHEMSKETCH_BOND_LENGTH_CM rather than the configured bond
            // length, with PointF.Null as the position argument.
            MolFile molFile = MolFileExport.Export(container, ECHEMSKETCH_BOND_LENGTH_CM, PointF.Null, out notExportedContainer);
            molFile.ProgramName = "ecEditor";

            // save molfile
            try
            {
                MolFileWriter.WriteMolFile(filename, molFile);
            }
            catch (WriterException rfe)
            {
                // Writer errors are wrapped so callers of Save, Export and ExportString get an
                // ExportException.
                throw new ExportException(rfe);
            }
            return notExportedContainer;
        }
        /// <summary>
        /// Exports an MOL file string.
        /// </summary>
        /// <param name="data">String data.</param>
        private ObjectDataContainer ExportMolString(out string data, ObjectDataContainer container)
        {
            ObjectDataContainer notExportedContainer = null;

            MolFile molFile = MolFileExport.Export(container, ECHEMSKETCH_BOND_LENGTH_CM, PointF.Null, out notExportedContainer);
            molFile.ProgramName = "ecEditor";

            // save molfile
            try
            {
                MolFileWriter.WriteMolString(out data, molFile);
            }
            catch (WriterException rfe)
            {
                throw new ExportException(rfe);
            }
            return notExportedContainer;
        }

        /// <summary>
        /// Exports an RXN file.
        /// </summary>
        /// <param name="filename">Path to the file.</param>
        private ObjectDataContainer ExportRxnFile(string filename, ObjectDataContainer container)
        {
            ObjectDataContainer notExportedContainer = null;

            RxnFile rxnFile = RxnFileExport.Export(container, ECHEMSKETCH_BOND_LENGTH_CM, PointF.Null, out notExportedContainer);
            rxnFile.ProgramName = "ecEditor";

            // save rxn file
            try
            {
                RxnFileWriter.WriteRxnFile(filename, rxnFile);
            }
            catch (WriterException rfe)
            {
                throw new ExportException(rfe);
            }
            return notExportedContainer;
        }
        /// <summary>
        /// Exports a RXN string.
        /// </summary>
        /// <param name="data">String data.</param>
        private ObjectDataContainer ExportRxnString(out string data, ObjectDataContainer container)
        {
            ObjectDataContainer notExportedContainer = null;

            RxnFile rxnFile = RxnFileExport.Export(container, ECHEMSKETCH_BOND_LENGTH_CM, PointF.Null, out notExportedContainer);
            rxnFile.ProgramName = "ecEditor";

            // save rxn file
            try
            {
                RxnFileWriter.WriteRxnString(out data, rxnFile);
            }
            catch (WriterException rfe)
            {
                throw new ExportException(rfe);
            }
            return notExportedContainer;
        }

        /// <summary>
        /// Exports a Windows Metafile.
        /// </summary>
        /// <param name="filename">The path to the file, that should be saved.</param>
        private unsafe void ExportWindowsMetafile(string filename, ObjectDataContainer container)
        {
            IntPtr ptrMetafile = WindowsMetafileExport.Export(container, this.Configuration);

            // With a zero size and a null buffer, the call returns the number of bytes needed. The
            // second call copies the metafile into an array of exactly that size.
            uint buffersize = WinAPI.GetMetaFileBitsEx(ptrMetafile, 0, null);

            byte[] filebytes = new byte[buffersize];

            // fixed pins the array so the garbage collector cannot move it while native code
            // writes into it.
            fixed (void* pFilebytes = filebytes)
            {
                WinAPI.GetMetaFileBitsEx(ptrMetafile, buffersize, pFilebytes); //read from ptr to byte
            }

            FileStream emffile = new FileStream(filename,
                                                FileMode.Create,
                                                FileAccess.Write,
                                                FileShare.None);
            emffile.Write(filebytes, 0, filebytes.Length);
            emffile.Close();

            // The handle from WindowsMetafileExport.Export is released only after the bytes have
            // been copied and written.
            WinAPI.DeleteMetaFile(ptrMetafile);
        }

        /// <summary>
        /// Exports an Enhanced Metafile.
        /// </summary>
        /// <param name="filename">The path to the file, that should be saved.</param>
        private unsafe void ExportEnhancedMetafile(string filename, ObjectDataContainer container)
        {
            IntPtr ptrMetafile = EnhancedMetafileExport.Export(container, this.Configuration);

            // This uses the same two-call size query as the Windows Metafile export above.
            uint buffersize = WinAPI.GetEnhMetaFileBits(ptrMetafile, 0, null);

            byte[] filebytes = new byte[buffersize];

            fixed (byte* pFilebytes = filebytes)
            {
                WinAPI.GetEnhMetaFileBits(ptrMetafile, buffersize, pFilebytes); //read from ptr to byte
            }

            FileStream emffile = new FileStream(filename,
                                                FileMode.Create,
                                                FileAccess.Write,
                                                FileShare.None);
            emffile.Write(filebytes, 0, filebytes.Length);
            emffile.Close();

            WinAPI.DeleteEnhMetaFile(ptrMetafile);
        }
        /// <summary>
        /// Exports a bitmap.
        /// </summary>
        /// <param name="filename">The path to the file, that should be saved.</param>
        private void ExportBitmap(string filename, ObjectDataContainer container, ImageFormat imageFormat)
        {
            // BitmapExport exports image without a border,
            // so we set it manually to 10
            System.Drawing.Bitmap bm = BitmapExport.Export(container, this.Configuration, BITMAPBORDER);
            bm.Save(filename, imageFormat);
        }
        #endregion
        #region MetafileTransfer
        /// <summary>
        /// Draws a data object container to the given <see cref="Graphics"/> object
        /// as a copy of this object - this is used for exporting. Internal use only.
        /// </summary>
        /// <param name="container">The container whose contents should be drawn.</param>
        /// <param name="g">The <see cref="Graphics"/> object this object should copy
        /// to.</param>
        private void DrawContainerTo(ObjectDataContainer container, Graphics g)
        {
            // The container is cloned so that the throwaway sketch registers its own handlers and
            // visual objects on copies, not on this sketch's data objects.
            ObjectDataContainer clonedContainer = (ObjectDataContainer)container.Clone();

            Sketch sketch = new Sketch(this.Configuration);
            sketch.MainDataObjectContainer.AddContainerContents(clonedContainer);
            // CalculateAll must come before Draw, because the new sketch's visual objects have no
            // geometry until they are calculated with g.
            sketch.CalculateAll(g);
            sketch.Draw(g);
        }

        /// <summary>
        /// Gets an EMF data-object. The dataobject is usually used for clipboard
        /// operations or drag and drop.
        /// </summary>
        /// <returns>An enhanced metafile handle.</returns>
        public IntPtr GetEnhancedMetafile()
        {
            // The handle is returned without being deleted. Unlike ExportEnhancedMetafile,
            // releasing it with DeleteEnhMetaFile falls to the caller.
            return EnhancedMetafileExport.Export(this.MainDataObjectContainer, this.Configuration);
        }

        /// <summary>
        /// Returns clipboard data of the given format.
        /// </summary>
        /// <param name="format">The format of the requested data.</param>
        /// <returns>Clipboard data of the requested format. Be sure to free
        /// the data handle once you're done with it, using the native
        /// function call associated with the given format.</returns>
        public IntPtr GetClipboardData(string format)
        {
            // IntPtr.Zero signals an empty sketch, and callers must test for it before using the
            // handle.
            if (this.MainDataObjectContainer.IsEmpty)
            {
                return IntPtr.Zero;
            }

            return Clipboard.Clipboard.GetClipboardData(this.MainDataObjectContainer, format);
        }
        /// <summary>
        /// Sets clipboard data, inserts the <see cref="ObjectDataContainer" />
        /// received at the STANDARDPASTELOCATION point.
        /// </summary>
        /// <param name="data">The data to be inserted from the clipboard. Should be
        /// in the given format.</param>
        /// <param name="format">The format of the data inserted onto the clipboard.
        /// </param>
        /// <returns>True, if the data could be transferred.</returns>
        public bool SetClipboardData(IntPtr data, string format)
        {
            // Clipboard content is placed at STANDARDPASTELOCATION, (50, 50). A null result means
            // the format or data could not be converted, and the sketch is left unchanged.
            ObjectDataContainer newContainer = Clipboard.Clipboard.SetClipboardData(STANDARDPASTELOCATION, data, format);
            if (newContainer == null)
            {
                return false;
            }

            this.MainDataObjectContainer.AddContainerContents(newContainer);
            return true;
        }

        /// <summary>
        /// Stores the Mol- or RXN-File in the format as a string.
        /// </summary>
        /// <returns>File content.</returns>
        public string GetMolOrRxnFileData()
        {
            if (this.MainDataObjectContainer.IsEmpty)
            {
                return string.Empty;
            }

            string data = string.Empty;
            // Whether the sketch holds a reaction decides the format: RXN when the container
            // reports IsReaction, MOL otherwise.
            if (this.IsReaction())
            {
                // This overload is called without a bond length or position, and writer exceptions
                // are not wrapped here, unlike ExportRxnString and ExportMolString.
                RxnFile rxnFile = RxnFileExport.Export(this.MainDataObjectContainer);
                RxnFileWriter.WriteRxnString(out data, rxnFile);
                return data;
            }
            else
            {
                MolFile molFile = MolFileExport.Export(this.MainDataObjectContainer);
                MolFileWriter.WriteMolString(out data, molFile);
                return data;
            }
        }

        /// <summary>
        /// Stores the bradetoAccordXml-File in the bradetoAccordXml-Format as a string.
        /// </summary>
        /// <returns>File content.</returns>
        public string GetensoAccordXmlFileData()
        {
            if (this.MainDataObjectContainer.IsEmpty)
            {
                return string.Empty;
            }

            return AccordXmlExport.Export(this.MainDataObjectContainer);
        }
        /// <summary>
        /// Returns clipboard data of the JalviMexSketch format.
        /// </summary>
        public string GetInternalData()
        {
            if (this.MainDataObjectContainer.IsEmpty)
            {
                return string.Empty;
            }

            // for internal data we do not need to be positioned
            // correctly therefore we do not adjust the location...
            return ChemSketchExport.Export(this.MainDataObjectContainer);
        }
        /// <summary>
        /// Sets clipboard data, inserts the JalviMexSketch format data received
        /// at the STANDARDPASTELOCATION point.
        /// </summary>
        /// <param name="data">The JalviMexSketch-formatted data to be inserted
        /// from the clipboard.</param>
        /// <returns>True, if the data could be transferred.</returns>
        public bool SetInternalData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return false;
            }

            ChemSketchImport import = ChemSketchImport.Create(data);
            ObjectDataContainer container = import.Import();
            if (container == null)
            {
                return false;
            }
            // position container at STANDARDPASTELOCATION

            if (container.ProvidesPositions)
            {
                // The offset moves the top-left of the imported content onto
                // STANDARDPASTELOCATION. For example, a top-left of (120, 80) gives an offset of
                // (-70, -30), which lands at (50, 50). Containers without positions are added
                // unmoved.
                VectorF positionOffset = STANDARDPASTELOCATION - container.TopLeftPosition;
                TransformationF translation = new TransformationF();
                translation.Translate(positionOffset);
                container.Transform(translation);
            }

            // insert it inside our container
            this.MainDataObjectContainer.AddContainerContents(container);

            return true;
        }

        /// <summary>
        /// Pastes an object data container (with the old location ignored) at
        /// a new location.
        /// </summary>
        /// <param name="container">The object data container to paste.</param>
        /// <param name="location">The upper left location where the container
        /// should be placed.</param>
        public void PasteContainer(ObjectDataContainer container, PointF location)
        {
            // The container is cloned so the caller's container is left unmoved and can be pasted
            // again.
            ObjectDataContainer clonedContainer = (ObjectDataContainer)container.Clone();

            // if the container provides positions, move it to the requested location
            if (clonedContainer.ProvidesPositions)
            {
                // For example, location (10, 10) with a top-left of (40, 60) gives an offset of
                // (-30, -50).
                VectorF positionOffset = location - clonedContainer.TopLeftPosition;
                TransformationF translation = new TransformationF();
                translation.Translate(positionOffset);
                clonedContainer.Transform(translation);
            }

            // add container
            this.MainDataObjectContainer.AddContainerContents(clonedContainer);
        }
        #endregion

        #region Invalidated
        /// <summary>
        /// Raised if the sketch is invalidated.
        /// </summary>
        private InvalidatedEventHandler invalidated;
        /// <summary>
        /// Event occurring whenever an area of the sketch has to be redrawn.
        /// </summary>
        internal event InvalidatedEventHandler Invalidated
        {
            add
            {
                invalidated += value;
            }
            remove
            {
                invalidated -= value;
            }
        }
        /// <summary>
        /// Standard method to raise the <see cref="Invalidated"/> event -
        /// override to raise the event from a derived class (descendent class) of
        /// this.
        /// </summary>
        /// <param name="e">Those event arguments.</param>
        private void OnInvalidate(InvalidatedEventArgs e)
        {
            if (invalidated != null)
            {
                invalidated(this, e);
            }
        }

        /// <summary>
        /// Raises the Invalidated event.
        /// </summary>
        /// <param name="rectangle">The rectangle that needs to be invalidated.
        /// </param>
        internal void Invalidate(Rectangle rectangle)
        {
            OnInvalidate(new InvalidatedEventArgs(this, rectangle));
        }
        #endregion
        #region Helper methods

        /// <summary>
        /// Gets the molecular formula of a structure as a string.
        /// </summary>
        public static string GetFormula(ObjectDataContainer container)
        {
            // A null container gives an empty formula rather than an exception.
            if (container == null)
            {
                return string.Empty;
            }

            return container.GetFormula();
        }
        /// <summary>
        /// Gets the molecular formula of a structure as a string.
        /// </summary>
        public string Formula
        {
            get
            {
                return GetFormula(this.MainDataObjectContainer);
            }
        }

        /// <summary>
        /// Gets all objects in the object data container as a selection.
        /// </summary>
        public Selection GetAllObjects()
        {
            Selection retVal = new Selection(this.MainDataObjectContainer);
            return retVal;
        }

        /// <summary>
        /// Gets the content of the first text label as found directly on an atom
        /// or a bond hotspot.
        /// </summary>
        public string GetFirstText()
        {
            return this.MainDataObjectContainer.GetFirstText();
        }
        /// <summary>
        /// Extracts the content of the first text label as found directly on
        /// an atom or a bond hotspot.
        /// </summary>
        public string ExtractFirstText()
        {
            return this.MainDataObjectContainer.ExtractFirstText();
        }
        /// <summary>
        /// Sets the content (text) of the first text label as found directly on
        /// an atom or a bond hotspot.
        /// </summary>
        /// <param name="text">The string value to set.</param>
        public void SetFirstText(string text)
        {
            this.MainDataObjectContainer.SetFirstText(text);
        }

        /// <summary>
        /// Gets the count of hotspots on both atoms and bonds in the object data
        /// container with different count values.
        /// </summary>
        /// <param name="hotSpotAtomCount">(Out parameter) used to store how many hotspots there are on atoms.</param>
        /// <param name="hotSpotBondCount">(Out parameter) used to store how many hotspots there are on bonds.</param>
        public void GetHotSpotCounts(out int hotSpotAtomCount, out int hotSpotBondCount)
        {
            this.MainDataObjectContainer.GetHotSpotCounts(out hotSpotAtomCount, out hotSpotBondCount);
        }
        #endregion
        #region Warnings
        /// <summary>
        /// Raised if a warning shall be shown.
        /// </summary>
        private WarningOccurredEventHandler warningOccurred;
        /// <summary>
        /// Event raised to tell the application, that a warning occurred.
        /// Warnings may indicate huge space complexity when drawing a molecule
        /// or wrongfull used API.
        /// </summary>
        internal event WarningOccurredEventHandler WarningOccurred
        {
            add
            {
                warningOccurred += value;
            }
            remove
            {
                warningOccurred -= value;
            }
        }

        /// <summary>
        /// Raises a warning event, parameters of the eventargs must be valid, else
        /// an exception will be thrown.
        /// </summary>
        /// <param name="e">Those event arguments.</param>
        private void OnWarningOccurred(WarningOccurredEventArgs e)
        {
            // The null check throws even when no one is subscribed.
            if (e == null)
            {
                throw new ArgumentNullException("Event arguments may not be null");
            }
            if (warningOccurred != null)
            {
                warningOccurred(this, e);
            }
        }
        #endregion
        #endregion
    }
    #endregion
}

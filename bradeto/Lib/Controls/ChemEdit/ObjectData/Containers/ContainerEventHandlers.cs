using System;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
    /// <summary>Delegate to implement the container changed event.</summary>
	internal delegate void ContainerChangedEventHandler(object sender, EventArgs e);
    /// <summary>Delegate to implement the fragments recalculated event.</summary>
	internal delegate void FragmentsRecalculatedEventHandler(object sender, FragmentsRecalculatedEventArgs e);
    /// <summary>Delegate to implement the event that collects the atoms and bonds of a fragment.</summary>
	internal delegate void GetFragmentAtomsAndBondsEventHandler(object sender, GetFragmentAtomsAndBondsEventArgs e);
    /// <summary>Delegate to implement the object data added event.</summary>
	internal delegate void ObjectDataAddedEventHandler(object sender, ObjectDataEventArgs e);
    /// <summary>Delegate to implement the object data removed event.</summary>
	internal delegate void ObjectDataRemovedEventHandler(object sender, ObjectDataEventArgs e);
    /// <summary>Delegate to implement the object data replaced event.</summary>
	internal delegate void ObjectDataReplacedEventHandler(object sender, ObjectDataReplacedEventArgs e);
}

using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Selections;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
    /// <summary>
    /// Interface defining the method of the Tools classes
    /// that relate to the Tools selection subtools.
    /// </summary>
	internal interface ISelectionProvidingTool {	
		bool SelectionActive { get; } // returns true if a valid structure selection is present; 
		ObjectDataContainer Selection { get; }	// gets the current selection
		void DeleteSelection();	// deletes the selection

        /// <summary>Event that fires when the user selects an object of the Sketch.</summary>
		event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Add and Remove come in pairs around changes for which SelectionChanged should be held
        /// back.
        /// </summary>
        void AddSelectionChangedEventBlocker();
	    void RemoveSelectionChangedEventBlocker();
	    bool AboveSelection( PointF p );
	 ObjectHandleData ObjectHandleData{ get; }
	}
}

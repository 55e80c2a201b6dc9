using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Windows;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Shapes;

using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
    ///<summary>
    /// Interface Editor declares functions to be exported by the ChemEdit.
    ///</summary>
    internal interface IEditor
    {
        /// <summary>This method invalidates the given area of the Editor so that it is redrawn.</summary>
        void Invalidate(Rectangle rect);
        void Update();
        void Refresh();

        /// <summary>An extra Graphics system that is bound to the Editor drawing system and is to draw Outlines on it.</summary>
        Graphics CalcGraphics { get; }

        /// <summary>Property to manage the Cursor object associated with the Editor system.</summary>
        Cursor Cursor { get; set; }

        /// <summary>Property which gets the Control object of the Editor system.</summary>
        Control Control { get; }

        /// <summary>Property that gets the Controls Collection of the Editor system control.</summary>
        Control.ControlCollection Controls { get; }

        /// <summary>This method transforms a sketch point to the corresponding point on the device.</summary>
        PointF Transform(PointF sketchPoint);

        /// <summary>This function transforms a sketch vector to the corresponding vector on the device surface.</summary>
        VectorF Transform(VectorF sketchVector);

        /// <summary>This function transforms a point of the device to the corresponding point of the Sketch.</summary>
        PointF UnTransform(PointF devicePoint);

        /// <summary>This function transforms a device vector to the corresponding vector of the Sketch.</summary>
        VectorF UnTransform(VectorF deviceVector);

        /// <summary>Property to manage the scaling factor of the Editor.</summary>
        float Scale { get; }

        /// <summary>Property which gets the Editor Configuration associated with the Editor system.</summary>
        EditConfiguration EditConfiguration { get; }
        
        /// <summary>This function adds a list of undo operations to the undo stack.</summary>
        void AddUndoActions(IEnumerable<IAction> undoActions);
        
        /// <summary>This function combines a list of undo operations with the last undo operation in the undo stack.</summary>
        void CombineWithLastUndoActions(IEnumerable<IAction> undoActions);
        
        /// <summary> Property that user undo and redo sketch changed commands to be executed or not </summary>
        bool BlockUndoRedoModifiedEvents { get; set; }

        /// <summary>This method will undo the last undo action performed.</summary>
        void Undo();

        /// <summary>This function fires a user action performed event.</summary>
        void FireUserActionPerformedEvent();

        /// <summary>This function fires a tool event.</summary>
        void FireToolEvent(ToolEventEventArgs e);
    }
}

using System;

namespace Keysight.SA.Data
{
	/// <summary>
	/// Provides interface for a single undo/redo item, the 
	/// change of a single setting is a SA-undoable item.
	/// </summary>
	public interface IUndoRedoItem : IDisposable
	{   
		/// <summary>
		/// Gets/sets a function to return the label for this UndoRedoItem.
		/// </summary>
		Func<string> LabelFunc { get; set; }

		/// <summary>
		/// Returns the Label associated with this UndoRedoUnit.
		///	</summary>	
		string Label { get; }

		/// <summary>
		/// Adds another undo/redo unit to this undo/redo item.
		/// This will allow for undo/redo units to be combined so they can be
		/// undone at the same time.
		/// </summary>
		/// <param name="unit">undo/redo unit to be added to this 
		/// undo/redo item.</param>
		void Add(IUndoRedoUnit unit);
		/// <summary>
		///	Reflects all changes in this IUndoRedoItem.
		///	</summary>	
		void Undo();
		/// <summary>
		///	Re-reflects all changes in this IUndoRedoItem which have been undone with Undo().
		///	</summary>	
		void Redo();
		/// <summary>
		///	Undos, Redos, and Play back changes specified by the source object.
		///	</summary>	
		object Source { get; }
		/// <summary>
		/// Gets/sets whether to only undo changes when the source object matches the source object given when constructed.
		/// </summary>
		bool OnlySourceChange { get; set; }
	}

    /// <summary>
    /// Manages all items/units for undo/redo within the SA application.
    /// </summary>
    public interface IUndoRedoManager
    {
        /// <summary>
        /// Gets/sets the portion of SA application that is handling all changes, 
        /// in a sense a code-level "identity" of the active view.
        /// </summary>
        object ActiveView { get; set; }

        /// <summary>
        /// Performs a transactional change using the given label and change function.
        /// </summary>
        /// <param name="labelFunc">Function for generating the label.</param>
        /// <param name="changeAction">Action to run in order to perform the change.</param>
        void TransactChange(Func<string> labelFunc, Action changeAction);

        /// <summary>
        /// Performs a transactional change using the given label and change function.
        /// </summary>
        /// <param name="changeSource">Object performing the change.</param>
        /// <param name="labelFunc">Function for generating the label.</param>
        /// <param name="changeAction">Action to run in order to perform the change.</param>
        /// <param name="onlySourceChange">True to undo only when the source change.</param>
        void TransactChange(object changeSource, Func<string> labelFunc, Action changeAction, bool onlySourceChange);

        /// <summary>
        /// Performs a transactional change using the given IUndoRedoItem and change function.
        /// </summary>
        /// <param name="item">IUndoRedoItem that should be associated with the change.</param>
        /// <param name="changeAction">Action to run in order to perform the change.</param>
        void TransactChange(IUndoRedoItem item, Action changeAction);

        /// <summary>
        /// Returns new undo/redo item if no transactional change is being performed.
        /// Otherwise, returns in-progress change item.
        /// </summary>
        IUndoRedoItem CurrentUndoRedoItem { get; }

        /// <summary>
        /// Performs undo.
        /// </summary>
        void Undo();
        /// <summary>
        /// Performs redo.
        /// </summary>
        void Redo();

		/// <summary>
		/// Clears Undo/Redo History.
		/// </summary>
		void Clear();

        /// <summary>
        /// Event for change in undo/redo list.
        /// </summary>
        event EventHandler<EventArgs> UndoRedoListsChanged;

		/// <summary>
		/// Indicate whether you can undo.
		/// </summary>
		bool CanUndo { get; }

		/// <summary>
		/// Indicate whether you can redo.
		/// </summary>
		bool CanRedo { get; }

        /// <summary>
        /// Returns the top undo item with specified filter or null if none.
        /// </summary>
        IUndoRedoItem PeekUndo();
        /// <summary>
        /// Returns the top redo item with specified filter or null if none.
        /// </summary>
        IUndoRedoItem PeekRedo();

		/// <summary>
		/// Gets the undo item (the item that can currently be undone)
		/// </summary>
		IUndoRedoItem UndoItem { get; }

		/// <summary>
		/// Gets the redo item
		/// </summary>
		IUndoRedoItem RedoItem { get; }
	}

	/// <summary>
	/// Provides interface for undo/redo unit, the single 
	/// value (no parameter constraints) change is a SA-undoable unit.
	/// </summary>
	public interface IUndoRedoUnit
	{
		/// <summary>
		/// Execute the undo behavior of this UndoRedoUnit.
		/// </summary>
		void Undo();

		/// <summary>
		/// Execute the redo behavior of this UndoRedoUnit.
		/// </summary>
		void Redo();

		/// <summary>
		/// Returns the Name normally for the GUI.
		/// </summary>
		string Name { get; }
	}
}

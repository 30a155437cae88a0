/*
 * Undo record for one data object. Undo and Redo each save the current value before restoring the
 * other one, so the two calls can alternate.
 */
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
	public class UndoRedoUnit : IUndoRedoUnit
	{
		IDataObject _parameter;
		object _undoValue;
		object _redoValue;

		public UndoRedoUnit(IDataObject obj, object undoValue)
		{
			_parameter = obj;
			_undoValue = undoValue;
		}

		public void Undo()
		{
			_redoValue = _parameter.Value;
			_parameter.Value = _undoValue;
		}

		public void Redo()
		{
			// The redo value is filled only by Undo, so Redo needs a prior Undo to restore
			// anything.
			_undoValue = _parameter.Value;
			_parameter.Value = _redoValue;
		}

		public string Name
		{
			get
			{
				return _parameter.Key;
			}
		}

		public override string ToString()
		{
			return (_parameter.Key + " " + _undoValue.ToString());
		}
	}
}

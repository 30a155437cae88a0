using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data.CdfExtensions;
using Keysight.SA.Hooks;
using System.Diagnostics;
using System.Threading;

namespace Keysight.SA.Data
{
	public abstract class DataObject : ScpiFactoryObject, IDataObject
	{
        #region Static Members

        public static IUndoRedoManager UndoRedoManager { get; set; }

        #endregion

        #region Static Methods

        public static object SyncRoot
		{
			get
			{
				return HookDataElement.SyncRoot;
			}
		}

		#endregion

		private bool _AllowReentrantCalls = true;
		private bool _WasScpiParameterCreated = false;
		private ScpiParameter _ScpiParameter;

		private SADataElement _DataElement;

		private bool _DataEventInProgress = false;

		private bool m_defaultEnableState=true;
		private string _DisplayName = string.Empty;
		private DisplayNameDelegate _DisplayNameDelegate;

		private string _Key = string.Empty;
		private int m_arrayIndex = -1;
		private IParameterArray _ParameterArray;

		private string _FormatString = "";
		private IFormatProvider _FormatProvider;

		private object _PreviousValue = null;
		private bool _SilentSet = false;

		private int _SaveRecallType = 22;
		private object _Value;
		private SyncOnQuery _DynamicGetSyncBehavior = SyncOnQuery.SyncWithEvents;

		protected DataObject(SADataElement dataElement)
		{
			if (dataElement == null)
				throw new ArgumentNullException("dataElement");

			_DataElement = dataElement;
			_DataElement.ValueChanged += ValueChangedEventHandler;
			_DataElement.ValueNotChanged += ValueNotChangedEventHandler;
			_DataElement.AfterValueMayHaveChanged += AfterValueChangedEventHandler;
			_DataElement.AfterValueMayNotHaveChanged += AfterValueNotChangedEventHandler;

			_PreviousValue = null;
			_Value = DataElementToParameterType(dataElement.Value);
		}

		protected virtual object AdjustValue(object value)
		{
			return value;
		}

		public bool AllowReentrantCalls
		{
			get { return _AllowReentrantCalls; }
			set { _AllowReentrantCalls = value; }
		}

		protected void AssertScpiNotCreated()
		{
			AssertScpiNotCreated(true, "This operation is invalid once a SCPI node has been created.");
		}

		protected void AssertScpiNotCreated(bool throwException, string message)
		{
			if (_WasScpiParameterCreated)
			{
				if (throwException)
					throw new InvalidOperationException(message);

				Trace.WriteLine(message);
			}
		}

		protected sealed override void OnCreatingScpiNode(SANumericSuffixDataElement numericSuffix)
		{
			if (numericSuffix != null)
			{
				string message = string.Format("The parameter type \"{0}\" cannot be created with a numeric suffix.", this.GetType().Name);
				throw new InvalidOperationException(message);
			}

			this._ScpiParameter = CreateScpiParameter();
		}

		protected virtual SAScpiCommand OnCreateScpiCommand(ScpiParameter scpiParameter)
		{
			var action = new CommandUIAction(null, new ActionMethods(DataElement.ValueMayHaveChanged), null, DataElement.InnerDataElement);
			return new SAScpiCommand(this, scpiParameter, action);
		}

		protected sealed override SAScpiCommand OnCreateScpiCommand(SANumericSuffixDataElement numericSuffix)
		{
			return OnCreateScpiCommand(this._ScpiParameter);
		}


		/// <returns>A SCPI query object</returns>
		protected virtual ScpiQuery OnCreateScpiQuery(ScpiParameter scpiParameter)
		{
			return new ScpiQuery(null, QueryUIAction.Empty, scpiParameter);
		}

		/// <returns>A SCPI query object</returns>
		protected sealed override ScpiQuery OnCreateScpiQuery(SANumericSuffixDataElement numericSuffix)
		{
			return OnCreateScpiQuery(this._ScpiParameter);
		}

		/// <summary>
		/// Creates the SCPI parameter.
		/// </summary>
		public ScpiParameter CreateScpiParameter()
		{
			ScpiParameter scpiParameter = OnCreateScpiParameter();
			_WasScpiParameterCreated = true;

			// Ensures that the inner data element cannot be changed once
			// a SCPI parameter has been created around it.
			DataElement.Freeze();
			return scpiParameter;
		}

		protected abstract ScpiParameter OnCreateScpiParameter();

		/// <summary>
		/// Gets the internal data element that holds the data being presented by this parameter.
		/// </summary>
        public SADataElement DataElement
		{
			get { return _DataElement; }
		}

		protected bool DataEventInProgress
		{
			get { return _DataEventInProgress; }
		}

		/// <summary>
		/// Raised after the value of the underlying data element may have changed.
		/// </summary>
		public event EventHandler AfterValueChanged;

		/// <summary>
		/// Raises the <see cref="AfterValueChanged"/> event.
		/// </summary>
		protected virtual void OnAfterValueChanged(EventArgs e)
		{
			if (_SilentSet)
				return;

			if (AfterValueChanged != null)
				AfterValueChanged(this, e);
		}

		private void AfterValueChangedEventHandler(object sender, EventArgs e)
		{
			OnAfterValueChanged(e);
		}

		/// <summary>
		/// Raised when the value of this data object has been set without being changed.
		/// </summary>
		public event EventHandler DataTouched;

		/// <summary>
		/// Raises the <see cref="DataTouched"/> event.
		/// </summary>
		protected virtual void OnDataTouched(EventArgs e)
		{
			if (_SilentSet)
				return;

			if (DataTouched != null)
				DataTouched(this, e);
		}

		private void ValueNotChangedEventHandler(object sender, EventArgs e)
		{
			if (_DataEventInProgress)
				return;

			_DataEventInProgress = true;
			try
			{
				_PreviousValue = _Value;
				OnDataTouched(e);
			}
			finally
			{
				_DataEventInProgress = false;
			}
		}

		/// <summary>
		/// Raised after the value of this data object has been set without being changed.
		/// </summary>
		public event EventHandler AfterDataTouched;

		/// <summary>
		/// Raises the <see cref="AfterDataTouched"/> event.
		/// </summary>
		protected virtual void OnAfterDataTouched(EventArgs e)
		{
			if (_SilentSet)
				return;

			if (AfterDataTouched != null)
				AfterDataTouched(this, e);
		}

		private void AfterValueNotChangedEventHandler(object sender, EventArgs e)
		{
			OnAfterDataTouched(e);
		}

		/// <summary>
		/// Event that is raised after the default value for the parameter is changed.
		/// </summary>
		public virtual event EventHandler DefaultValueChanged
		{
			add { DataElement.FactoryDefaultValueChanged += value; }
			remove { DataElement.FactoryDefaultValueChanged -= value; }
		}

		protected virtual object DefaultValueAsObject
		{
			get
			{
				return DataElementToParameterType(DataElement.FactoryDefaultValue);
			}
			set
			{
				DataElement.FactoryDefaultValue = ParameterToDataElementType(value);
			}
		}

		/// <summary>
		/// Gets or sets the default <see cref="Value"/> of the parameter.
		/// </summary>
		public object DefaultValue
		{
			get { return DefaultValueAsObject; }
			set { DefaultValueAsObject = value; }
		}

		/// <summary>
		/// Indicates the enable state of a parameter at instrument preset.
		/// </summary>
		/// <seealso cref="DefaultValue">DefaultValue</seealso>
		public bool DefaultEnableState
		{
			get { return m_defaultEnableState; }
			set { m_defaultEnableState = value; }
		}

		/// <summary>
		/// Raised when the value of the <see cref="DataObject.DisplayName"/> property changes.
		/// </summary>
		public event EventHandler DisplayNameChanged;

		/// <summary>
		/// Raised when the value of the <see cref="DisplayNameGetMethod"/> property changes.
		/// </summary>
		public event EventHandler DisplayNameGetMethodChanged;

		protected virtual void OnDisplayNameChanged(EventArgs e)
		{
			if (DisplayNameChanged != null)
				DisplayNameChanged(this, e);
		}

		protected virtual void OnDisplayNameGetMethodChanged(EventArgs e)
		{
			if (DisplayNameGetMethodChanged != null)
				DisplayNameGetMethodChanged(this, e);
		}

		/// <summary>
		/// Gets or sets a delegate that returns a string that represents
		/// the dynamically-generated display name for this object.
		/// </summary>
		public DisplayNameDelegate DisplayNameGetMethod
		{
			get { return _DisplayNameDelegate; }
			set
			{
				if (_DisplayNameDelegate != value)
				{
					_DisplayNameDelegate = value;
					OnDisplayNameGetMethodChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates if the <see cref="DataObject.DisplayName"/> is dynamically generated
		/// by a method specified by the <see cref="DataObject.DisplayNameGetMethod"/>.
		/// </summary>
		public bool DisplayNameIsDynamic
		{
			get { return _DisplayNameDelegate != null; }
		}

		/// <summary>
		/// Gets or sets a string that provides the name of the SCPI object
		/// to the UI.
		/// </summary>
		public string DisplayName
		{
			get
			{
				if (_DisplayNameDelegate != null)
				{
					try
					{
						DisplayName = _DisplayNameDelegate();
					}
					catch (Exception ex)
					{
						Trace.WriteLine(string.Format("{0} while invoking DisplayNameGetMethod: {1}", ex.GetType().Name, ex.Message), GetType().Name + ":" + Key);
					}
				}
				return _DisplayName;
			}
			set
			{
				if (_DisplayName != value)
				{
					_DisplayName = value;
					OnDisplayNameChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Raised after the value of the <see cref="Key"/> has been changed.
		/// </summary>
		public event EventHandler KeyChanged;

		protected virtual void OnKeyChanged(EventArgs e)
		{
			if (KeyChanged != null)
				KeyChanged(this, e);
		}

		/// <summary>
		/// Gets the unique SCPI key for this parameter object.		
		/// </summary>
		public string Key
		{
			get { return _Key; }
			set
			{
				if (value == null)
					value = string.Empty;

				if (_Key != value)
				{
					_Key = value;
					OnKeyChanged(EventArgs.Empty);
				}
			}
		}

		internal int ArrayIndex
		{
			get { return m_arrayIndex; }
			set { m_arrayIndex = value; }
		}

		public IParameterArray ParameterArray
		{
			get { return _ParameterArray; }
		}

		internal void SetParameterArray(IParameterArray parameterArray)
		{
			if (this.ParameterArray != null)
				throw new InvalidOperationException("This data object has already been associated with a ParameterArray.");

			_ParameterArray = parameterArray;
		}

		/// <summary>
		/// Raised after the <see cref="FormatProvider"/> or  <see cref="FormatString"/> change, and this
		/// causes a change in the result of calling <see cref="ToString"/>.
		/// </summary>
		public event EventHandler FormattedValueChanged;

		/// <summary>
		/// Called after a change to <see cref="FormatProvider"/> or  <see cref="FormatString"/>.
		/// </summary>
		protected virtual void OnFormattedValueChanged(EventArgs e)
		{
			if (_SilentSet)
				return;

			if (FormattedValueChanged != null)
				FormattedValueChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the format provider to use when calling <see cref="ToString"/>.
		/// </summary>
		public IFormatProvider FormatProvider
		{
			get { return _FormatProvider; }
			set
			{
				if (!ReferenceEquals(_FormatProvider, value))
				{
					_FormatProvider = value;
					OnFormattedValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the format string to use when calling <see cref="ToString"/>.		
		/// </summary>
		public virtual string FormatString
		{
			get { return _FormatString; }
			set
			{
				if (_FormatString != value)
				{
					_FormatString = value;
					OnFormattedValueChanged(EventArgs.Empty);
				}
			}
		}

		public override string ToString()
		{
			string result;
			if (_FormatProvider == null || FormatString == null)
			{
				result = (DataElementToParameterType(DataElement.Value)).ToString();
			}
			else
			{
				result = string.Format(_FormatProvider, FormatString, DataElementToParameterType(DataElement.Value));
			}
			return result;
		}

		/// <summary>
		/// Gets the value of the <see cref="Value"/> property as a formatted string.
		/// </summary>
		public string FormattedValue
		{
			get { return ToString(); }
		}

		/// <summary>
		/// Assigns the default value to the parameter and then applies
		/// the enable state given by <see cref="DefaultEnableState"/>.
		/// </summary>
		/// <seealso cref="DefaultValue">DefaultValue</seealso>
		/// <seealso cref="DefaultEnableState">DefaultEnableState</seealso>
		public void Preset()
		{
			OnPreset();
		}

		protected virtual void OnPreset()
		{			
			Enabled = true;
			this.Value = DefaultValue;			
			Enabled = DefaultEnableState;
		}

		protected virtual object PreviousValueAsObject
		{
			get
			{
				return _PreviousValue;
			}
		}

		/// <summary>
		/// Allows access to the previous value that was stored in this object.
		/// </summary>
		public object PreviousValue
		{
			get
			{
				return PreviousValueAsObject;
			}
		}

		/// <summary>
		/// Gets or sets a value that defines how this parameter participates in 
		/// saving and restoring settings.
		/// </summary>
		public int SaveRecallType
		{
			get
			{
				if (this.ParameterArray != null)
					return this.ParameterArray.SaveRecallType;

				return _SaveRecallType;
			}
			set
			{
				if (this.ParameterArray != null)
				{
					int index = 1;
					for (int i = 0; i < this.ParameterArray.Size; i++)
					{
						if (object.ReferenceEquals(this.ParameterArray[i], this))
						{
							index = i;
							break;
						}
					}
					var warning = string.Format("WARNING: Attempted to set the SaveRecallType for the element with index {0} in the parameter array whose key is \"{1}\".", index, this.ParameterArray.Key);
					System.Diagnostics.Trace.WriteLine(warning);
					this.ParameterArray.SaveRecallType = value;
				}
				else
				{
					_SaveRecallType = value;
				}
			}
		}

		protected virtual object ValueAsObject
		{
			get
			{
				return DataElementToParameterType(DataElement.Value);
			}
			set
			{
				if (!this.Enabled)
					return;

				if (_DataEventInProgress && !AllowReentrantCalls)
					return;

				DataElement.Value = ParameterToDataElementType(value);
			}
		}

		public object Value
		{
			get
			{
				return ValueAsObject;
			}
			set
			{
				ValueAsObject = value;
			}
		}

		protected virtual object ValueLockedAsObject
		{
			get { return ValueLocked; }
		}

		/// <summary>
		/// Gets the locked value of the underlying data element.
		/// </summary>
		public object ValueLocked
		{
			get
			{
				return DataElementToParameterType(DataElement.ValueLocked);
			}
		}

		protected virtual object DataElementToParameterType(object value)
		{
			return value;
		}

		protected virtual object ParameterToDataElementType(object value)
		{
			return value;
		}

		protected virtual void SyncOnDynamicQuery(object value)
		{
			if (Equals(value, DataElementToParameterType(DataElement.Value)))
				return;

			switch (_DynamicGetSyncBehavior)
			{
				case SyncOnQuery.NoSync:
					break;
				case SyncOnQuery.SilentSync:
					{
						this._SilentSet = true;
						try
						{
							this.ValueAsObject = value;
						}
						finally
						{
							this._SilentSet = false;
						}
						break;
					}
				case SyncOnQuery.SyncWithEvents:
					{
						this.ValueAsObject = value;
						break;
					}
			}
		}

		// Exposes the protected SyncOnDynamicQuery to internal classes.
		internal void InternalSyncOnDynamicQuery(object value)
		{
			SyncOnDynamicQuery(value);
		}

		/// <summary>
		/// Raised when the value is changed as a result of instrument activity or user activity.
		/// </summary>
		public event EventHandler ValueChanged;

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (_SilentSet)
				return;

			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		protected object InternalCachedValue
		{
			get { return _Value; }
		}

		private void ValueChangedEventHandler(object sender, EventArgs e)
		{
			if (_DataEventInProgress)
				return;

			_DataEventInProgress = true;
			_PreviousValue = _Value;

			if ((UndoRedoManager != null) && ((this.SaveRecallType & 4) != 0))
			{
                var remoteConnection = Thread.GetData(Thread.GetNamedDataSlot("RemoteConnection"));
                if (remoteConnection != null)
                {
                    UndoRedoManager.Clear();
                }
                else
                {
                    var undoRedoItem = UndoRedoManager.CurrentUndoRedoItem;
                    if (undoRedoItem != null)
                    {
                        undoRedoItem.Add(new UndoRedoUnit(this, _PreviousValue));
                    }
                }
			}

			try
			{
				object current = DataElementToParameterType(DataElement.Value);
				object adjusted = AdjustValue(current);
				if (!Equals(current, adjusted))
					DataElement.Value = ParameterToDataElementType(adjusted);

				OnValueChanged(e);
				OnFormattedValueChanged(e);
			}
			finally
			{
				_Value = DataElementToParameterType(DataElement.Value);
				_DataEventInProgress = false;
			}
		}

#if TRACE
		[Conditional("DEBUG")]
		protected virtual void AssertValueIsConsistent()
		{
		}
#endif

		public SyncOnQuery DynamicGetSyncBehavior
		{
			get { return _DynamicGetSyncBehavior; }
			set { _DynamicGetSyncBehavior = value; }
		}
	}

	public abstract class DataObject<TAdapter> : DataObject, IFormatAdapter<TAdapter> where TAdapter : SASimpleUIAdapter
	{
		private TAdapter _FormattingUIAdapter;
		private TAdapter _ParsingUIAdapter;

		protected DataObject(SADataElement dataElement)
			: base(dataElement)
		{
			_FormattingUIAdapter = OnCreateUIAdapter();
			_ParsingUIAdapter = OnCreateUIAdapter();
		}

		protected virtual TAdapter OnCreateUIAdapter()
		{
			return default(TAdapter);
		}

		public TAdapter FormattingUIAdapter
		{
			get { return _FormattingUIAdapter; }
		}

		public TAdapter ParsingUIAdapter
		{
			get { return _ParsingUIAdapter; }
		}
	}
}

/*
 * Holds a resizable list of parameters built by a subclass's CreateParameter and exposes them to
 * SCPI as one parameter array addressed by numeric suffix. OnCreatingScpiNode must run before the
 * command and query factories, because it records the suffix minimum as the index base and builds
 * the SCPI array that both of them use. Commands and queries subtract that base to reach an
 * element. Key and DefaultValue set on the array are pushed to existing elements. The Size setter
 * keys new elements and renumbers ArrayIndex on all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Keysight.SA.Data.CdfExtensions;
using IScpiSetting = Keysight.Ccl.Api.UI.IScpiSetting;
using ScpiQuery = Keysight.Ccl.Api.UI.Scpi.ScpiQuery;
using ScpiParameter = Keysight.Ccl.Api.UI.Scpi.ScpiParameter;
using ScpiParameterArray = Keysight.Ccl.Api.UI.Scpi.ScpiParameterArray;
using CommandUIAction = Keysight.Ccl.Api.UI.UIAdapters.CommandUIAction;
using QueryUIAction = Keysight.Ccl.Api.UI.UIAdapters.QueryUIAction;

namespace Keysight.SA.Data {
	/// <summary>
	/// Represents a CDF Parameter Array.
	/// </summary>
	public abstract class ParameterArray : ScpiFactoryObject, IParameterArray {

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ParameterArray class.
		/// </summary>
		public ParameterArray()
			: base() {
		}

		#endregion

		#region Data Members/Properties
	
		private ScpiParameterArray _ScpiParameterArray = null;
		private object _defaultValue = null;
		/// <summary>
		/// Smallest numeric suffix; with a minimum of 1, suffix 3 addresses index 2.
		/// </summary>
		private int _ScpiBase = 0;
		protected ArrayList m_Data = new ArrayList();
		/// <summary>
		/// Kept equal to m_Data.Count by the Size setter.
		/// </summary>
		private int m_size = 0;
		private string _Key = String.Empty;
		private int _SaveRecallType = 22;

		#endregion

		#region ParameterArray Members


		/// <summary>
		/// Called by the command action after a set: converts the suffix to an index and lets that
		/// element's data element react to the new value.
		/// </summary>
		void ValueMayHaveChanged(object value, int numericSuffix) {
			int index = numericSuffix - this._ScpiBase;
			IParameter parameter = this[index];
			parameter.DataElement.ValueMayHaveChanged(value);
		}

		protected virtual SAScpiCommand OnCreateScpiCommand(ScpiParameterArray scpiParameterArray, SANumericSuffixDataElement numericSuffixDataElement) {
			IScpiSetting[] settings = new IScpiSetting[] { scpiParameterArray.DataElement, numericSuffixDataElement };
			CommandUIAction uiAction = new CommandUIAction(null, new ValueMayHaveChangedEventHandler(this.ValueMayHaveChanged), null, settings);
			return new SAScpiCommand(this, scpiParameterArray, uiAction, numericSuffixDataElement);
		}
		private delegate void ValueMayHaveChangedEventHandler(object value, int index);

		private delegate object ScpiQueryDelegate(int numericSuffix);

		/// <summary>
		/// A non-null callback result is returned and also synced into the element when that
		/// element is a DataObject; null falls back to the element's stored Value.
		/// </summary>
		private object ScpiQuery(int numericSuffix) {
			int index = numericSuffix - this._ScpiBase;
			object ret = QueryCallback(index);
			if (ret == null)
				ret = this[index].Value;
			else {
				DataObject dataObject = this[index] as DataObject;
				if (dataObject != null) {
					dataObject.InternalSyncOnDynamicQuery(ret);
				}
			}
			return ret;
		}

		/// <summary>
		/// Subclasses override this to supply a live value; returning null keeps the stored one.
		/// </summary>
		protected virtual object QueryCallback(int index) {
			return null;
		}

		protected virtual ScpiQuery OnCreateScpiQuery(ScpiParameterArray parameterArray, SANumericSuffixDataElement numericSuffixDataElement) {
			QueryUIAction uiAction = new QueryUIAction(new ScpiQueryDelegate(this.ScpiQuery), parameterArray.DataElement, numericSuffixDataElement);
			return new ScpiQuery(null, uiAction, parameterArray);
		}

		/// <summary>
		/// One SCPI parameter is created for each element that exists at this moment.
		/// </summary>
		protected override void OnCreatingScpiNode(SANumericSuffixDataElement numericSuffix) {
			this._ScpiBase = numericSuffix.MinValue;
			ScpiParameter[] scpiParameters = new ScpiParameter[this.Size];
			for (int i = 0; i < scpiParameters.Length; ++i) {
				scpiParameters[i] = this[i].CreateScpiParameter();
			}
			this._ScpiParameterArray = new ScpiParameterArray(numericSuffix, scpiParameters);
		}

		protected override SAScpiCommand OnCreateScpiCommand(SANumericSuffixDataElement numericSuffix) {
			return OnCreateScpiCommand(this._ScpiParameterArray, numericSuffix);
		}

		protected override ScpiQuery OnCreateScpiQuery(SANumericSuffixDataElement numericSuffix) {
			return OnCreateScpiQuery(this._ScpiParameterArray, numericSuffix);
		}

		protected abstract IParameterArray CreateSimilar();

		/// <summary>
		/// Key and SaveRecallType are copied before CloneValues sets Size, so the Size setter
		/// already names the new elements after the copied key.
		/// </summary>
		public IParameterArray CreateSimilarParameterArray(bool cloneProperties = true, bool cloneKeySaveRecall = true) {
			IParameterArray ret = this.CreateSimilar();
			if (cloneKeySaveRecall) {
				ret.Key = this.Key;
				ret.SaveRecallType = this.SaveRecallType;
			}
			if (cloneProperties) {
				this.CloneValues(ret);
			}
			return ret;
		}

		/// <summary>
		/// DefaultValue is set before Size so the new default reaches every element the resize
		/// creates.
		/// </summary>
		protected virtual void CloneValues(IParameterArray clone) {
			clone.DefaultValue = this.DefaultValue;
			clone.Size = this.Size;
		}

		public virtual object DefaultValue {
			get {
				return this._defaultValue;
			}
			set {
				// Only elements present now are updated; subclass CreateParameter methods read
				// DefaultValue for elements made later.
				this._defaultValue = value;
				for (int i = 0; i < this.m_Data.Count; ++i) {
					this[i].DefaultValue = value;
				}
			}
		}

		/// <summary>
		/// Reads the ArrayIndex the Size setter stored; anything that is not a DataObject, null
		/// included, gives -1.
		/// </summary>
		public int FindIndex(object val) {
			DataObject dataObject = val as DataObject;
			if (dataObject == null) {
				return -1;
			}
			else {
				return dataObject.ArrayIndex;
			}
		}

		public IEnumerator GetEnumerator() {
			return this.m_Data.GetEnumerator();
		}

		public IParameter this[int index] {
			get {
				// An empty array yields null for any index; otherwise an out-of-range index throws
				// from ArrayList.
				if (this.m_Data.Count > 0) {
					return (IParameter)this.m_Data[index];
				}
				else {
					return null;
				}
			}
		}

		public event EventHandler KeyChanged;

		protected virtual void OnKeyChanged(EventArgs e) {
			if (this.KeyChanged != null) {
				this.KeyChanged(this, e);
			}
		}

		public string Key {
			get {
				return this._Key;
			}
			set {
				// With key "K", the elements are renamed "K[0]", "K[1]" and so on; the event fires
				// only when the key actually changes.
				if (value == null)
					value = string.Empty;
				if (this._Key != value) {
					for (int i = 0; i < this.m_Data.Count; ++i)
						this[i].Key = String.Format("{0}[{1}]", value, i);
					this._Key = value;
					this.OnKeyChanged(EventArgs.Empty);
				}
			}
		}

		public virtual void Preset() {
			for (int i = 0; i < this.m_Data.Count; ++i) {
				this[i].Preset();
			}
		}

		public int SaveRecallType {
			get {
				return this._SaveRecallType;
			}
			set {
				this._SaveRecallType = value;
			}
		}

		protected int ScpiBase {
			get {
				return this._ScpiBase;
			}
		}

		/// <summary>
		/// False means a resize discards every element and builds new ones; true keeps the existing
		/// elements up to the new size.
		/// </summary>
		protected virtual bool MaintainValuesOnResize {
			get {
				return false;
			}
		}

		public int Size {
			get {
				return this.m_size;
			}
			set {
				if (this.m_size != value) {
					// The whole rebuild runs under the shared DataObject lock.
					lock (DataObject.SyncRoot) {
						ArrayList oldData;
						if (this.MaintainValuesOnResize)
							oldData = this.m_Data;
						else
							oldData = new ArrayList();

						// A negative size throws here, before any field changes.
						this.m_Data = new ArrayList(value);
						this.m_size = value;
						for (int i = 0; i < value; ++i) {
							IParameter parameter = null;
							// Growing from 2 to 4 with values maintained keeps elements 0 and 1
							// and creates 2 and 3; shrinking drops the tail.
							if (oldData != null && i < oldData.Count) {
								parameter = (IParameter)oldData[i];
							}
							if (parameter == null) {
								parameter = this.CreateParameter();
								// A new element is keyed as the Key setter names the others.
								if (this._Key.Length > 0)
									parameter.Key = String.Format("{0}[{1}]", this._Key, i);
								if (parameter is DataObject) {
									((DataObject)parameter).SetParameterArray(this);
								}
							}
							this.m_Data.Add(parameter);
						}
						// Indexes are renumbered for every element, kept ones included, so
						// FindIndex matches positions after the resize.
						for (int i = 0; i < this.m_Data.Count; ++i) {
							DataObject dataObject = this[i] as DataObject;
							if (dataObject != null) {
								dataObject.ArrayIndex = i;
							}
						}
					}
				}
			}
		}

		protected abstract IParameter CreateParameter();

		/// <summary>
		/// The default accepts any value unchanged.
		/// </summary>
		public virtual object Validate(object value) {
			return value;
		}

		public virtual bool IsValid(object value) {
			return true;
		}

		/// <summary>
		/// Returns the live list rather than a copy, and the list object is replaced on every
		/// resize.
		/// </summary>
		public virtual ArrayList Value {
			get {
				return this.m_Data;
			}
		}

		#endregion
	}
}

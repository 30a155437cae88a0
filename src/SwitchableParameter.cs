/*
 * Double parameter that holds an ordered list of child double parameters and forwards nearly every
 * property, method and event to the child at the active index. AddParameter subscribes to each
 * child's events. Value, data-touched, minimum and maximum notifications are re-raised only when
 * the active child sends them. Enabled, formatted-value and step-provider notifications are
 * re-raised from any child. OnCreateScpiParameter builds one switchable SCPI parameter from the
 * children in list order, and later index changes are pushed to it. Value notifications on this
 * parameter's own data element are relayed to the active child's data element.
 */
using System;
using System.Collections;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
	public class SwitchableParameter : DoubleParameter, ISwitchableParameter
	{
		public override Accuracy Accuracy
		{
			get
			{
				return ActiveParameter.Accuracy;
			}

			set
			{
				// The setter reaches only the active child; other children keep their own accuracy
				// and show it when they become active.
				ActiveParameter.Accuracy = value;
			}
		}

		public IDoubleParameter ActiveParameter
		{
			get
			{
				// With no children the index is -1 and the list indexer throws, so at least one
				// AddParameter call must come before any forwarded member is used.
				return (IDoubleParameter)_Parameters[ActiveParameterIndex];
			}
		}

		public int ActiveParameterIndex
		{
			get
			{
				// The stored index starts at 0, so the first added child is active until the
				// setter is used.
				return _Parameters.Count == 0 ? -1 : _ActiveParameterIndex;
			}
			set
			{
				// The valid range is 0 to Count minus 1; with two children, for example, 2 throws.
				if (value < 0 || value >= _Parameters.Count)
					throw new ArgumentOutOfRangeException("ActiveParameterIndex", value, "The specified active parameter index is out of bounds.");

				_ActiveParameterIndex = value;

				// Once the SCPI parameter exists, it is switched to the same child.
				if (_ScpiParameter != null)
					_ScpiParameter.ActiveParameterIndex = value;
			}
		}

		public void AddParameter(IDoubleParameter parameter)
		{
			// The subscriptions stay in place; this class has no code that removes them.
			parameter.DataTouched += DataTouchedEventHandler;
			parameter.EnabledChanged += EnabledChangedEventHandler;
			parameter.FormattedValueChanged += FormattedValueChangedEventHandler;
			parameter.MaxValueChanged += MaxValueChangedEventHandler;
			parameter.MinValueChanged += MinValueChangedEventHandler;
			parameter.StepProviderChanged += StepProviderChangedEventHandler;
			parameter.ValueChanged += ValueChangedEventHandler;

			// Position in the list becomes the child's index. Children must also be
			// DoubleParameter instances, or the cast in OnCreateScpiParameter's loop throws.
			_Parameters.Add(parameter);
		}

		public override ConstraintType ConstraintType
		{
			get
			{
				return ActiveParameter.ConstraintType;
			}

			set
			{
				ActiveParameter.ConstraintType = value;
			}
		}

		protected override ScpiParameter OnCreateScpiParameter()
		{
			SwitchableScpiParameter scpiParm = new SwitchableScpiParameter();

			foreach (DoubleParameter param in _Parameters)
			{
				// Each child builds its own SCPI parameter, and it must be a ScpiNumericParameter
				// or the cast throws.
				ScpiParameter childScpiParameter = param.CreateScpiParameter();
				scpiParm.AddParameter((ScpiNumericParameter)childScpiParameter);
			}

			// The index is copied, so if the second child is active the SCPI parameter starts at
			// 1.
			scpiParm.ActiveParameterIndex = ActiveParameterIndex;

			// A second call throws, so the SCPI parameter is stored only once per instance.
			if (_ScpiParameter != null)
				throw new InvalidOperationException("The SCPI for this node cannot be created twice.");

			_ScpiParameter = scpiParm;

			// DataElement is this parameter's own element from the base class; the handlers below
			// pass its notifications on.
			DataElement.ValueChanged += SomeDataElementValueChangedEventHandler;
			DataElement.ValueNotChanged += SomeDataElementValueNotChangedEventHandler;

			return scpiParm;
		}

		void SomeDataElementValueChangedEventHandler(object sender, EventArgs e)
		{
			// The active child is looked up when the event fires, so a switch made after the SCPI
			// parameter was created is followed.
			ActiveParameter.DataElement.InvokeValueChangedHandler(e);
		}

		void SomeDataElementValueNotChangedEventHandler(object sender, EventArgs e)
		{
			ActiveParameter.DataElement.InvokeValueNotChangedHandler(e);
		}

		/// <summary>
		/// Handlers attach to the child that is active at subscription time and do not follow later
		/// switches. Removing detaches from every child, so a switch in between leaves none behind.
		/// </summary>
		public override event EventHandler DefaultValueChanged
		{
			add
			{
				ActiveParameter.DefaultValueChanged += value;
			}

			remove
			{
				foreach (DoubleParameter param in _Parameters)
					param.DefaultValueChanged -= value;
			}
		}

		protected override object DefaultValueAsObject
		{
			get
			{
				return ActiveParameter.DefaultValue;
			}

			set
			{
				ActiveParameter.DefaultValue = (double)value;
			}
		}

		public override string DisabledErrorMessage
		{
			get
			{
				return ActiveParameter.DisabledErrorMessage;
			}

			set
			{
				ActiveParameter.DisabledErrorMessage = value;
			}
		}

		private void EnabledChangedEventHandler(object sender, EventArgs e)
		{
			// Raised for a change on any child, active or not, because the sender is not checked.
			OnEnabledChanged(e);
		}

		public override bool Enabled
		{
			get
			{
				return ActiveParameter.Enabled;
			}

			// Only the active child is changed. After a switch, Enabled reports the new child's
			// state.
			set
			{
				ActiveParameter.Enabled = value;
			}
		}

		public override INumericQuantizationProvider EntryQuantizer
		{
			get
			{
				return ActiveParameter.EntryQuantizer;
			}

			set
			{
				ActiveParameter.EntryQuantizer = value;
			}
		}

		public override string FormatString
		{
			get
			{
				return ActiveParameter.FormatString;
			}

			set
			{
				ActiveParameter.FormatString = value;
			}
		}

		public override string FormatValue(string formatString)
		{
			return ActiveParameter.FormatValue(formatString);
		}

		private void FormattedValueChangedEventHandler(object sender, EventArgs e)
		{
			OnFormattedValueChanged(e);
		}

		public override string FormattedValueSuffix
		{
			get
			{
				return ActiveParameter.FormattedValueSuffix;
			}

			set
			{
				ActiveParameter.FormattedValueSuffix = value;
			}
		}

		private void MaxValueChangedEventHandler(object sender, EventArgs e)
		{
			// Limit changes from inactive children are dropped, because MaxValue and MinValue are
			// read from the active child only.
			if (sender == ActiveParameter)
				OnMaxValueChanged(e);
		}

		public override double MaxValue
		{
			get
			{
				return ActiveParameter.MaxValue;
			}

			set
			{
				ActiveParameter.MaxValue = value;
			}
		}

		private void MinValueChangedEventHandler(object sender, EventArgs e)
		{
			if (sender == ActiveParameter)
				OnMinValueChanged(e);
		}

		public override double MinValue
		{
			get
			{
				return ActiveParameter.MinValue;
			}

			set
			{
				ActiveParameter.MinValue = value;
			}
		}

		public override bool NanAllowed
		{
			get
			{
				return ActiveParameter.NanAllowed;
			}

			set
			{
				ActiveParameter.NanAllowed = value;
			}
		}

		/// <summary>
		/// Parsing uses the active child's units, limits and rules.
		/// </summary>
		public override void Parse(string parseString)
		{
			ActiveParameter.Parse(parseString);
		}

		public override INumericStepProvider RpgProvider
		{
			get
			{
				return ActiveParameter.RpgProvider;
			}

			set
			{
				ActiveParameter.RpgProvider = value;
			}
		}

		public override int RpgTicksPerRevolution
		{
			get
			{
				return ActiveParameter.RpgTicksPerRevolution;
			}

			set
			{
				ActiveParameter.RpgTicksPerRevolution = value;
			}
		}

		public override void Step(int count)
		{
			// Stepping uses the active child's step provider, so step size can differ after a
			// switch.
			ActiveParameter.Step(count);
		}

		private void StepProviderChangedEventHandler(object sender, EventArgs e)
		{
			OnStepProviderChanged(e);
		}

		public override INumericStepProvider StepProvider
		{
			get
			{
				return ActiveParameter.StepProvider;
			}

			set
			{
				ActiveParameter.StepProvider = value;
			}
		}

		public override string ToString()
		{
			return ActiveParameter.ToString();
		}

		private void DataTouchedEventHandler(object sender, EventArgs e)
		{
			if (sender == ActiveParameter)
				OnDataTouched(e);
		}

		private void ValueChangedEventHandler(object sender, EventArgs e)
		{
			if (sender == ActiveParameter)
				OnValueChanged(e);
		}

		protected override object ValueAsObject
		{
			get
			{
				return ActiveParameter.Value;
			}

			set
			{
				// The boxed value must be a double; any other type makes the cast throw.
				ActiveParameter.Value = (double)value;
			}
		}

		protected override object ValueLockedAsObject
		{
			get
			{
				return ActiveParameter.ValueLocked;
			}
		}

		/// <summary>
		/// Empty override, so the base consistency check does nothing for this wrapper.
		/// </summary>
		protected override void AssertValueIsConsistent()
		{
		}

		private ArrayList _Parameters = new ArrayList();
		private int _ActiveParameterIndex;
		private SwitchableScpiParameter _ScpiParameter;
	}
}

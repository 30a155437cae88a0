/*
 * Declares the common surface of every data object. It covers the change and touch notification
 * events, a current, previous and default value with formatting, a display name that can come from
 * a fixed string or a delegate, and the parameter array that holds the object. Each object can
 * also build its own SCPI parameter.
 */
using System;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;


namespace Keysight.SA.Data
{
    public interface IDataObject : IScpiFactoryObject, ISetting
    {
        event EventHandler ValueChanged;
        event EventHandler AfterValueChanged;
        event EventHandler DataTouched;
        event EventHandler AfterDataTouched;
        event EventHandler DefaultValueChanged;
        event EventHandler DisplayNameChanged;
        event EventHandler DisplayNameGetMethodChanged;
        event EventHandler FormattedValueChanged;

        bool AllowReentrantCalls { get; set; }

        SADataElement DataElement { get; }

        bool DefaultEnableState { get; set; }

        object DefaultValue { get; set; }

        string DisplayName { get; set; }

        DisplayNameDelegate DisplayNameGetMethod { get; set; }

        bool DisplayNameIsDynamic { get; }

        SyncOnQuery DynamicGetSyncBehavior { get; set; }

        IFormatProvider FormatProvider { get; set; }

        string FormatString { get; set; }

        string FormattedValue { get; }

        IParameterArray ParameterArray { get; }

        object PreviousValue { get; }

        object Value { get; set; }

        object ValueLocked { get; }

        ScpiParameter CreateScpiParameter();
    }
}

// Stand-in for the missing host framework (Keysight.Ccl): groups that disable enum members together.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Keysight.Ccl.Api
{
    /// <summary>
    /// A set of members that are disabled together. A member added while the group is disabled is
    /// disabled at once. The custom message and number are what a refused member reports.
    /// </summary>
    public class DisableGroup
    {
        private readonly List<AsynchronousDisableGroupMember> _Members = new List<AsynchronousDisableGroupMember>();
        private bool _Disabled;
        private string _CustomStatusMessage = string.Empty;

        public DisableGroup(string customStatusMessage)
        {
            _CustomStatusMessage = customStatusMessage ?? string.Empty;
            DisabledErrorNumber = ScpiStatusNumber.ExecClrTabError;
        }

        public bool Disabled
        {
            get { return _Disabled; }
            set { _Disabled = value; }
        }

        public ScpiStatusNumber DisabledErrorNumber { get; set; }

        public void SetCustomStatusMessage(string message)
        {
            _CustomStatusMessage = message ?? string.Empty;
        }

        public string GetCustomStatusMessage(CultureInfo culture)
        {
            return _CustomStatusMessage;
        }

        public void Add(AsynchronousDisableGroupMember member)
        {
            if (!_Members.Contains(member))
            {
                _Members.Add(member);
                member.Groups.Add(this);
            }
        }

        public void Remove(AsynchronousDisableGroupMember member)
        {
            _Members.Remove(member);
            member.Groups.Remove(this);
        }
    }

    /// <summary>
    /// One value of a data element that disable groups can switch off. It is disabled while any of
    /// its groups is disabled, and then reports the first such group's message and number.
    /// </summary>
    public class AsynchronousDisableGroupMember
    {
        internal readonly List<DisableGroup> Groups = new List<DisableGroup>();

        public AsynchronousDisableGroupMember(object value)
        {
        }

        public bool Disabled
        {
            get { return DisablingGroup != null; }
        }

        public DisableGroup DisablingGroup
        {
            get { return Groups.Find(g => g.Disabled); }
        }
    }
}

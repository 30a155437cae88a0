/*
 * Exercises the settings types in Keysight.SA.Data through xUnit facts, setting values and reading
 * back what each type keeps. The first class covers clamping to limits, change and touch events,
 * preset, NaN handling, accuracy rounding, limits bound to other settings, stepping, entry
 * quantization, the non-numeric types and DataLock. The second class holds the facts that touch
 * static state: the AsyncSetter worker and its Error event, IdGenerator.Reset and
 * DataObject.UndoRedoManager. Those facts restore the shared state they change, in finally blocks
 * or by replacing it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Xunit;

namespace Keysight.SA.Data.Tests
{
    /// <summary>Values, limits and stepping of the plain settings.</summary>
    public class ValuesTests
    {
        /// <summary>
        /// Subscribes to all four notifications and returns the live list, which fills in firing
        /// order. Callers can therefore compare the whole event sequence after several sets.
        /// </summary>
        private static List<string> RecordEvents(DataObject parameter)
        {
            var events = new List<string>();
            parameter.ValueChanged += (s, e) => events.Add("changed");
            parameter.AfterValueChanged += (s, e) => events.Add("after changed");
            parameter.DataTouched += (s, e) => events.Add("touched");
            parameter.AfterDataTouched += (s, e) => events.Add("after touched");
            return events;
        }

        #region Numeric settings

        [Fact]
        public void DoubleParameterKeepsItsValueWithinItsLimitsAndReportsChanges()
        {
            var parameter = new DoubleParameter { MinValue = 0, MaxValue = 10 };
            var events = RecordEvents(parameter);

            // The first set from the default changes the value, so it raises the changed pair.
            // Repeating 5 changes nothing and raises only the touched pair. The set to 20 is
            // clamped to MaxValue 10 and counts as a change, so the changed pair fires again.
            parameter.Value = 5;
            parameter.Value = 5;
            parameter.Value = 20;

            // The clamped set leaves PreviousValue at 5, the value it replaced.
            Assert.Equal(10.0, parameter.Value);
            Assert.Equal(5.0, parameter.PreviousValue);
            Assert.Equal(new[] { "changed", "after changed", "touched", "after touched", "changed", "after changed" }, events);
            // IsValid only reports whether a value is in range. Validate returns the in-range
            // value, here pulling -3 up to MinValue 0.
            Assert.True(parameter.IsValid(7.5));
            Assert.False(parameter.IsValid(10.5));
            Assert.Equal(0.0, parameter.Validate(-3.0));
        }

        [Fact]
        public void IntParameterKeepsWholeNumbersWithinItsLimits()
        {
            var parameter = new IntParameter { MinValue = -5, MaxValue = 100 };

            // Same clamping rules as the double setting: 1000 becomes MaxValue 100, and
            // PreviousValue holds the 42 it replaced.
            parameter.Value = 42;
            Assert.Equal(42, parameter.Value);
            parameter.Value = 1000;
            Assert.Equal(100, parameter.Value);
            Assert.Equal(42, parameter.PreviousValue);
            Assert.False(parameter.IsValid(-6));
            Assert.Equal(-5, parameter.Validate(-9));
            Assert.Equal(7, parameter.Validate(7));
        }

        [Fact]
        public void PresetRestoresTheDefaultAndADisabledSettingIgnoresSets()
        {
            // Preset applies both DefaultValue and DefaultEnableState. The set of 8 before it
            // shows Preset overwrites a changed value.
            var parameter = new DoubleParameter { DefaultValue = 3, DefaultEnableState = false };
            parameter.Value = 8;

            parameter.Preset();
            Assert.Equal(3.0, parameter.Value);
            Assert.False(parameter.Enabled);

            // While Enabled is false, sets are dropped without an exception and the preset 3
            // stays.
            parameter.Value = 7;
            Assert.Equal(3.0, parameter.Value);
        }

        [Fact]
        public void NanIsRefusedUnlessAllowed()
        {
            var parameter = new DoubleParameter { Value = 2 };

            // A rejected NaN leaves the earlier value 2 in place.
            Assert.Throws<ArgumentException>(() => parameter.Value = double.NaN);
            Assert.False(parameter.IsValid(double.NaN));
            Assert.Equal(2.0, parameter.Value);

            parameter.NanAllowed = true;
            parameter.Value = double.NaN;
            Assert.True(double.IsNaN(parameter.Value));
            // Once the setting holds NaN, clearing NanAllowed throws InvalidOperationException
            // rather than leaving a value the flag would forbid.
            Assert.Throws<InvalidOperationException>(() => parameter.NanAllowed = false);
        }

        [Fact]
        public void RelativeAccuracyKeepsSignificantDigitsAndRoundsTheCurrentValue()
        {
            var parameter = new DoubleParameter { Value = 123456.789 };
            // Assigning the accuracy rounds the value already held, not just later sets:
            // 123456.789 to three significant digits is 123000.
            parameter.Accuracy = new RelativeAccuracy(3);
            Assert.Equal(123000.0, parameter.Value);
            parameter.Value = 0.0045678;
            // 0.0045678 to three significant digits is 0.00457. The comparison uses 12 decimal
            // places because the rounded double need not equal the literal exactly.
            Assert.Equal(0.00457, parameter.Value, 12);
        }

        #endregion

        #region Limits bound to other settings

        [Fact]
        public void DynamicLimitsFollowTheOtherSettings()
        {
            var lower = new DoubleParameter { Value = -1 };
            var upper = new DoubleParameter { Value = 10 };
            // ConstraintType.Dynamic makes the limits follow the Value of the lower and upper
            // settings instead of MinValue and MaxValue.
            var parameter = new DoubleParameter { DynamicMin = lower, DynamicMax = upper, ConstraintType = ConstraintType.Dynamic };
            var limitEvents = new List<string>();
            parameter.MinValueChanged += (s, e) => limitEvents.Add("min");
            parameter.MaxValueChanged += (s, e) => limitEvents.Add("max");

            // 50 is clamped to the upper setting's 10.
            parameter.Value = 50;
            Assert.Equal(10.0, parameter.Value);

            // Each bound change raises its own limit event in the order made: first max, then min.
            // Lowering the upper bound to 4 pulls the held 10 down to 4, and 4 stays inside the
            // later range [2, 4].
            upper.Value = 4;
            lower.Value = 2;
            Assert.Equal(new[] { "max", "min" }, limitEvents);
            Assert.Equal(4.0, parameter.MaxValue);
            Assert.Equal(2.0, parameter.MinValue);
            Assert.Equal(4.0, parameter.Value);
        }

        [Fact]
        public void BackToStaticLimitsRestoresTheOwnRange()
        {
            var upper = new DoubleParameter { Value = 10 };
            var parameter = new DoubleParameter { MaxValue = 100 };
            parameter.DynamicMin = new DoubleParameter { Value = 0 };
            parameter.DynamicMax = upper;
            parameter.ConstraintType = ConstraintType.Dynamic;

            // After switching back to Static, the own MaxValue of 100 applies again. The handler
            // is attached only after the switch, so any event the switch itself raises is not
            // counted.
            parameter.ConstraintType = ConstraintType.Static;
            var limitEvents = 0;
            parameter.MaxValueChanged += (s, e) => limitEvents++;
            // The bound setting's later change no longer raises MaxValueChanged, and 50 is kept
            // because only the own range of up to 100 applies.
            upper.Value = 5;
            parameter.Value = 50;

            Assert.Equal(100.0, parameter.MaxValue);
            Assert.Equal(50.0, parameter.Value);
            Assert.Equal(0, limitEvents);
        }

        #endregion

        #region Stepping

        /// <summary>
        /// Quantizer onto a grid of halves: doubling, rounding and halving maps 1.3 to 2.6, then 3,
        /// then 1.5. A midpoint such as 1.25 goes away from zero, giving 1.5.
        /// </summary>
        private sealed class HalfGrid : INumericQuantizationProvider<double>
        {
            public double AdjustValue(double value)
            {
                return Math.Round(value * 2, MidpointRounding.AwayFromZero) / 2;
            }

            /// <summary>
            /// The explicit non-generic member converts the boxed value to double and reuses the
            /// typed rounding.
            /// </summary>
            object INumericQuantizationProvider.AdjustValue(object value)
            {
                return AdjustValue(Convert.ToDouble(value));
            }
        }

        [Fact]
        public void StepsMoveTheValueByTheStepProvider()
        {
            var parameter = new DoubleParameter { Value = 5, MaxValue = 9.5 };

            // With no StepProvider set, each step moves the value by 1. So 5 goes to 6, back to 5,
            // then Step(-3) gives 2, and RpgStep(4) gives 6.
            parameter.StepUp();
            Assert.Equal(6.0, parameter.Value);
            parameter.StepDown();
            parameter.Step(-3);
            Assert.Equal(2.0, parameter.Value);
            parameter.RpgStep(4);
            Assert.Equal(6.0, parameter.Value);
            // Ten steps from 6 would reach 16, so the value is clamped to MaxValue 9.5.
            parameter.Step(10);
            Assert.Equal(9.5, parameter.Value);

            parameter.MaxValue = 100;
            // A LogarithmicSequenceProvider of 6 spaces six steps per decade. One step up from 1
            // gives 10^(1/6), and five more reach 10. MaxValue is raised first so 10 is not
            // clamped.
            parameter.StepProvider = new LogarithmicSequenceProvider(6);
            parameter.Value = 1;
            parameter.StepUp();
            Assert.Equal(Math.Pow(10, 1.0 / 6), parameter.Value, 9);
            parameter.Step(5);
            Assert.Equal(10.0, parameter.Value, 9);
            // For a negative value, stepping up shrinks the magnitude: -1 becomes -10^(-1/6),
            // about -0.681, which is higher on the number line.
            parameter.Value = -1;
            parameter.StepUp();
            Assert.Equal(-Math.Pow(10, -1.0 / 6), parameter.Value, 9);
        }

        [Fact]
        public void IntParameterStepsInWholeNumbers()
        {
            var parameter = new IntParameter { Value = 3 };
            // 3 steps up to 4, then RpgStep(-5) gives -1. The default limits let the value go
            // below zero.
            parameter.StepUp();
            parameter.RpgStep(-5);
            Assert.Equal(-1, parameter.Value);
        }

        [Fact]
        public void EntryQuantizerMovesTheSetValueOntoItsGrid()
        {
            // The quantizer is applied to sets and to the result of a step: 1.3 is stored as 1.5,
            // and one unit step gives 2.5, which is already on the grid.
            var parameter = new DoubleParameter { EntryQuantizer = new HalfGrid() };
            parameter.Value = 1.3;
            Assert.Equal(1.5, parameter.Value);
            parameter.Step(1);
            Assert.Equal(2.5, parameter.Value);
        }

        #endregion

        #region Boolean, string, list, latch and non-SCPI settings

        [Fact]
        public void BooleanParameterTogglesByStepAndParsesOnOff()
        {
            var parameter = new BooleanParameter();
            // A new BooleanParameter reports false as its PreviousValue before any set.
            Assert.False(parameter.PreviousValue);

            // Stepping toggles the flag in either direction: up from false gives true, and down
            // from true gives false.
            parameter.StepUp();
            Assert.True(parameter.Value);
            parameter.StepDown();
            Assert.False(parameter.Value);
            Assert.True(parameter.PreviousValue);

            // Parse accepts "on" and "FALSE" regardless of case, but rejects "1" with
            // ArgumentException.
            parameter.Parse("on");
            Assert.True(parameter.Value);
            parameter.Parse("FALSE");
            Assert.False(parameter.Value);
            Assert.Throws<ArgumentException>(() => parameter.Parse("1"));
        }

        [Fact]
        public void StringParameterCutsTextPastItsMaximumLength()
        {
            var parameter = new StringParameter { MaximumLength = 5 };

            parameter.Value = "abc";
            Assert.Equal("abc", parameter.Value);
            // On set, text longer than MaximumLength is cut to its first five characters rather
            // than rejected.
            parameter.Value = "abcdefgh";
            Assert.Equal("abcde", parameter.Value);
            // IsValid rejects the six-character text, while Validate returns the cut text as a set
            // would store it.
            Assert.False(parameter.IsValid("abcdef"));
            Assert.Equal("abcde", parameter.Validate("abcdefgh"));
        }

        [Fact]
        public void StringParameterTrimsOnlyWhenValidating()
        {
            var parameter = new StringParameter { MaximumLength = 5 };

            // With trimming on, "  abc  " (seven characters) counts as the three-character "abc",
            // which fits the limit of five.
            Assert.True(parameter.IsValid("  abc  "));
            Assert.Equal("abc", parameter.Validate("  abc  "));
            parameter.TrimWhitespace = false;
            // Without trimming, the seven characters exceed MaximumLength, so the same text is
            // invalid.
            Assert.False(parameter.IsValid("  abc  "));
        }

        [Fact]
        public void ListParameterHoldsListsOfItsElementType()
        {
            // ElementType takes a setting instance and fixes the element type of the list. That is
            // why DataElement.ElementType reads back as int.
            var parameter = new ListParameter { ElementType = new IntParameter(), MaxLength = 3, MaxLengthErrorMessage = "At most 3 points" };

            parameter.Value = new ListValue(new[] { 1, 2, 3 });

            Assert.Equal(typeof(int), parameter.DataElement.ElementType);
            // ListValue compares by contents, so a new ListValue with the same numbers is equal to
            // the held one.
            Assert.Equal(new ListValue(new[] { 1, 2, 3 }), parameter.Value);
            Assert.Equal(new[] { 1, 2, 3 }, (int[])parameter.Value.ToArray());
            // Four elements exceed MaxLength 3. The set throws InstrumentException carrying
            // TooMuchData and the configured message, and the held list keeps its three elements.
            var error = Assert.Throws<InstrumentException>(() => parameter.Value = new ListValue(new[] { 1, 2, 3, 4 }));
            Assert.Equal(ScpiStatusNumber.TooMuchData, error.StatusNumber);
            Assert.Equal("At most 3 points", error.Message);
            Assert.False(parameter.IsValid(new ListValue(new[] { 1, 2, 3, 4 })));
            Assert.Equal(3, parameter.Value.Length);
        }

        [Fact]
        public void LatchValueParameterKeepsAnUnsignedRegisterValue()
        {
            var parameter = new LatchValueParameter();
            Assert.Equal(0UL, parameter.PreviousValue);

            // The top bit is set, so the value lies above long.MaxValue. Reading it back unchanged
            // shows the full unsigned range is kept.
            parameter.Value = 0x8000000000001234UL;

            Assert.Equal(0x8000000000001234UL, parameter.Value);
            // The same number is stored as the first element of a NondecimalValue in the inner
            // data element.
            Assert.Equal(0x8000000000001234UL, ((NondecimalValue)parameter.DataElement.InnerDataElement.Value)[0]);
            Assert.Equal(7UL, parameter.Validate(7UL));
            Assert.True(parameter.IsValid(ulong.MaxValue));
        }

        [Fact]
        public void NonScpiParameterHoldsAnyObject()
        {
            var parameter = new NonScpiParameter();
            var value = new object();
            Assert.Null(parameter.Value);

            // Any object is held by reference, including a string and null.
            parameter.Value = value;
            Assert.Same(value, parameter.Value);
            parameter.Value = "text";
            Assert.Equal("text", parameter.Value);
            parameter.Value = null;
            Assert.Null(parameter.Value);
            parameter.Value = value;
            Assert.Same(value, parameter.Value);
        }

        #endregion

        #region Locks and ids

        [Fact]
        public void DataLockRunsBodiesUnderTheLockOfAnId()
        {
            // DataLock keeps one ReaderWriterLockSlim per id, which GetLock returns so the facts
            // can inspect what is held. Each Exec call returns its body's result.
            uint id = IdGenerator.Generate();
            var rwls = DataLock.GetLock(id);

            Assert.True(DataLock.ExecReadLock(id, () => rwls.IsReadLockHeld));
            Assert.True(DataLock.ExecUpgradeableReadLock(id, () => rwls.IsUpgradeableReadLockHeld));
            // A read body nested inside a write body on the same id still runs and sees the write
            // lock held, giving 42.
            Assert.Equal(42, DataLock.ExecWriteLock(id, () => DataLock.ExecReadLock(id, () => rwls.IsWriteLockHeld ? 42 : 0)));
            bool otherThreadGotIn = true;
            // Another thread that tries a read lock with zero timeout while the write lock is held
            // fails, so otherThreadGotIn ends false.
            var other = new Thread(() => otherThreadGotIn = rwls.TryEnterReadLock(0));
            DataLock.ExecWriteLock(id, () => { other.Start(); other.Join(); });
            Assert.False(otherThreadGotIn);
            // After every Exec call returns, no mode of the lock is still held.
            Assert.False(rwls.IsReadLockHeld || rwls.IsUpgradeableReadLockHeld || rwls.IsWriteLockHeld);
        }

        [Fact]
        public void DataLockTakesSeveralIdsLevelByLevel()
        {
            uint first = IdGenerator.Generate(), second = IdGenerator.Generate();
            // Each id is registered at a lock level before being locked as a group.
            DataLock.AddLock(first, DataLock.LockLevel.Level0);
            DataLock.AddLock(second, DataLock.LockLevel.Level1);
            var locks = new[] { DataLock.GetLock(first), DataLock.GetLock(second) };

            // The ids are listed as second then first, and both locks are held inside the body
            // either way. After the calls return, neither is held.
            Assert.True(DataLock.ExecWriteLock(new List<uint> { second, first }, () => locks[0].IsWriteLockHeld && locks[1].IsWriteLockHeld));
            Assert.True(DataLock.ExecUpgradeableReadLock(new List<uint> { second, first }, () => locks[0].IsUpgradeableReadLockHeld && locks[1].IsUpgradeableReadLockHeld));
            Assert.False(locks[0].IsWriteLockHeld || locks[1].IsUpgradeableReadLockHeld);

            // After RemoveLock, GetLock hands out a fresh lock for the same id, and group locking
            // works with that lock.
            DataLock.RemoveLock(first);
            var fresh = DataLock.GetLock(first);
            Assert.True(DataLock.ExecWriteLock(new List<uint> { first }, () => fresh.IsWriteLockHeld));

            // While the calling thread holds a read lock on first, a group write request that
            // includes first throws LockRecursionException. The second id is not left write-locked
            // afterwards.
            DataLock.ExecReadLock(first, () => Assert.Throws<LockRecursionException>(() => DataLock.ExecWriteLock(new List<uint> { first, second }, () => { })));
            Assert.False(locks[1].IsWriteLockHeld);
        }

        #endregion
    }

    /// <summary>Async setting and undo/redo, which use process-wide state.</summary>
    public class ValuesProcessWideTests
    {
        /// <summary>
        /// Each setting type queues its value on the shared AsyncSetter worker. The latch set is
        /// queued last, and its ValueChanged handler signals done.
        /// </summary>
        [Fact]
        public void AsyncSetValueAppliesValuesOnTheWorkerThread()
        {
            var number = new DoubleParameter();
            var whole = new IntParameter();
            var flag = new BooleanParameter();
            var text = new StringParameter();
            var list = new ListParameter();
            var choice = new OnOffParameter();
            var latch = new LatchValueParameter();
            int setterThread = -1;
            number.ValueChanged += (s, e) => setterThread = Thread.CurrentThread.ManagedThreadId;
            var done = new ManualResetEventSlim();
            latch.ValueChanged += (s, e) => done.Set();

            // The checks after the wait read every value, so they rely on the queue applying these
            // sets in the order queued.
            number.AsyncSetValue(2.5);
            whole.AsyncSetValue(7);
            flag.AsyncSetValue(true);
            text.AsyncSetValue("span");
            list.AsyncSetValue(new ListValue(new[] { 1.0, 2.0 }));
            choice.AsyncSetValue(OnOffValue.On);
            latch.AsyncSetValue(9);

            Assert.True(done.Wait(5000));
            // The double setting's ValueChanged ran on a thread other than the one that queued it.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, setterThread);
            Assert.Equal(2.5, number.Value);
            Assert.Equal(7, whole.Value);
            Assert.True(flag.Value);
            Assert.Equal("span", text.Value);
            Assert.Equal(new ListValue(new[] { 1.0, 2.0 }), list.Value);
            Assert.Equal(OnOffValue.On, choice.Value);
            Assert.Equal(9UL, latch.Value);
        }

        [Fact]
        public void ResetOutlastsASetThatRunsPastItsWait()
        {
            // The ValueChanged handler blocks the worker until release is set, so the queued set
            // is still running when StaticReset is called.
            var parameter = new DoubleParameter();
            var running = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            parameter.ValueChanged += (s, e) => { running.Set(); release.Wait(); };
            AsyncSetter old = AsyncSetter.Instance;
            parameter.AsyncSetValue(1);
            Assert.True(running.Wait(5000));

            try
            {
                // StaticReset returns and installs a new Instance even though the old worker is
                // still inside the set.
                AsyncSetter.StaticReset();
            }
            finally
            {
                // Release is set in finally so the blocked worker can finish even if StaticReset
                // throws.
                release.Set();
            }
            Assert.NotSame(old, AsyncSetter.Instance);
        }

        [Fact]
        public void AFailingAsyncSetReachesTheErrorEvent()
        {
            // The Key is what identifies the failed item in the reported queue entry.
            var parameter = new DoubleParameter { Key = "span" };
            AsyncSetter.ErrorEventArgs reported = null;
            var done = new ManualResetEventSlim();
            EventHandler<AsyncSetter.ErrorEventArgs> handler = (s, e) => { reported = e; done.Set(); };
            // Error is a static event, so the handler is removed in finally to keep it from seeing
            // other facts' failures.
            AsyncSetter.Error += handler;
            try
            {
                // NaN is refused on the worker with ArgumentException, and the exception reaches
                // the Error event instead of the caller. The queue item formats as the key and the
                // new value.
                parameter.AsyncSetValue(double.NaN);
                Assert.True(done.Wait(5000));
            }
            finally
            {
                AsyncSetter.Error -= handler;
            }
            Assert.IsType<ArgumentException>(reported.Error);
            Assert.Equal("Key=span,New Value=NaN", reported.QueueItem.ToString());
        }

        /// <summary>A one-item undo history, as a caller would hand in.</summary>
        private sealed class UndoHistory : IUndoRedoManager, IUndoRedoItem
        {
            /// <summary>
            /// Units collect in the order the values were set.
            /// </summary>
            public readonly List<IUndoRedoUnit> Units = new List<IUndoRedoUnit>();
            private bool _Replaying;

            /// <summary>
            /// Returning null while replaying makes sets made by Undo or Redo record no new units.
            /// That is why the unit count stays at 2.
            /// </summary>
            public IUndoRedoItem CurrentUndoRedoItem { get { return _Replaying ? null : this; } }
            public void Add(IUndoRedoUnit unit) { Units.Add(unit); }
            public void Undo() { Replay(unit => unit.Undo()); }
            public void Redo() { Replay(unit => unit.Redo()); }
            public void Clear() { Units.Clear(); }

            /// <summary>
            /// Replays the units newest first, and clears the flag in finally even if a unit
            /// throws.
            /// </summary>
            private void Replay(Action<IUndoRedoUnit> action)
            {
                _Replaying = true;
                try
                {
                    for (int i = Units.Count - 1; i >= 0; i--)
                        action(Units[i]);
                }
                finally
                {
                    _Replaying = false;
                }
            }

            public object ActiveView { get; set; }
            /// <summary>
            /// Every TransactChange overload just runs the change at once, with no grouping or
            /// labels.
            /// </summary>
            public void TransactChange(Func<string> labelFunc, Action changeAction) { changeAction(); }
            public void TransactChange(object changeSource, Func<string> labelFunc, Action changeAction, bool onlySourceChange) { changeAction(); }
            public void TransactChange(IUndoRedoItem item, Action changeAction) { changeAction(); }
            public event EventHandler<EventArgs> UndoRedoListsChanged { add { } remove { } }
            /// <summary>
            /// Both CanUndo and CanRedo depend only on whether any unit is recorded.
            /// </summary>
            public bool CanUndo { get { return Units.Count > 0; } }
            public bool CanRedo { get { return Units.Count > 0; } }
            public IUndoRedoItem PeekUndo() { return this; }
            public IUndoRedoItem PeekRedo() { return this; }
            public IUndoRedoItem UndoItem { get { return this; } }
            public IUndoRedoItem RedoItem { get { return this; } }
            public Func<string> LabelFunc { get; set; }
            public string Label { get { return LabelFunc == null ? null : LabelFunc(); } }
            public object Source { get { return null; } }
            public bool OnlySourceChange { get; set; }
            public void Dispose() { }
        }

        [Fact]
        public void IdGeneratorCountsFromOneAfterReset()
        {
            // Ids are consecutive, and Reset makes numbering start again at 1.
            uint id = IdGenerator.Generate();
            Assert.Equal(id + 1, IdGenerator.Generate());
            IdGenerator.Reset();
            Assert.Equal(new uint[] { 1, 2, 3 }, new[] { IdGenerator.Generate(), IdGenerator.Generate(), IdGenerator.Generate() });
        }

        [Fact]
        public void UndoRedoUnitsRestoreTheValues()
        {
            var history = new UndoHistory();
            // The undo manager is static and shared by every DataObject, so it is cleared in
            // finally to stop other facts from recording into this history.
            DataObject.UndoRedoManager = history;
            try
            {
                var span = new DoubleParameter { Key = "span" };
                var name = new StringParameter { Key = "name" };
                span.Value = 4;
                name.Value = "trace";

                // Each set records one unit, named by the setting's Key.
                Assert.Equal(new[] { "span", "name" }, history.Units.ConvertAll(unit => unit.Name));
                history.Undo();
                // Undo restores the values held before the sets, here 0.0 and the empty string.
                Assert.Equal(0.0, span.Value);
                Assert.Equal("", name.Value);
                history.Redo();
                Assert.Equal(4.0, span.Value);
                Assert.Equal("trace", name.Value);
                Assert.Equal(2, history.Units.Count);
            }
            finally
            {
                DataObject.UndoRedoManager = null;
            }
        }
    }
}

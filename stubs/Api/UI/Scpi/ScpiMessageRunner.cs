// Stand-in for the missing host framework (Keysight.Ccl): the host's part that runs a SCPI
// message against a command tree inside a session. No src/ code calls it; it is what drives the
// tree's commands and queries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Keysight.Ccl.Api.UI.Scpi
{
    /// <summary>
    /// Runs SCPI messages: units separated by ';', each a header (":FREQ:CENT", "*RST", long or
    /// short forms in any case, default nodes left out, numeric suffixes such as "TRAC3") with
    /// '?' for a query, then comma-separated arguments. A header without a leading ':' after the
    /// first unit starts at the node where the previous one ended. Errors go to the session's error
    /// queue and end the message.
    /// </summary>
    public static class ScpiMessageRunner
    {
        /// <summary>Runs the message and gives the answers of its queries joined by ';'.</summary>
        public static string Run(ScpiTree tree, SessionId session, string message)
        {
            var answers = new List<string>();
            using (session.Enter())
            {
                ScpiNode start = tree.Root;
                try
                {
                    foreach (string unit in SplitUnits(message))
                    {
                        if (unit.Trim().Length == 0)
                            continue;
                        string answer = RunUnit(tree, ref start, unit.Trim());
                        if (answer != null)
                            answers.Add(answer);
                    }
                }
                catch (InstrumentException ex)
                {
                    session.AddError((int)ex.StatusNumber, ex.Message);
                }
                catch (FormatException ex)
                {
                    session.AddError((int)ScpiStatusNumber.DataTypeError, ex.Message);
                }
                catch (ArgumentException ex)
                {
                    session.AddError((int)ScpiStatusNumber.execution__Illegal_parameter_value__224, ex.Message);
                }
                catch (InvalidOperationException ex)
                {
                    session.AddError((int)ScpiStatusNumber.ExecutionError, ex.Message);
                }
            }
            return string.Join(";", answers.ToArray());
        }

        private static string RunUnit(ScpiTree tree, ref ScpiNode start, string unit)
        {
            int split = 0;
            while (split < unit.Length && !char.IsWhiteSpace(unit[split]))
                split++;
            string header = unit.Substring(0, split);
            var reader = new ScpiReader(unit.Substring(split));
            bool isQuery = header.EndsWith("?", StringComparison.Ordinal);
            if (isQuery)
                header = header.Substring(0, header.Length - 1);

            ScpiNode node = header.StartsWith(":", StringComparison.Ordinal) || header.StartsWith("*", StringComparison.Ordinal) ? tree.Root : start;
            string[] mnemonics = header.TrimStart(':').Split(':');
            ScpiNode leaf = Walk(node, mnemonics, 0, isQuery);
            if (leaf == null)
                throw new InstrumentException(ScpiStatusNumber.UndefinedHeader, null, string.Format("Undefined header; {0}", header));
            if (!header.StartsWith("*", StringComparison.Ordinal))
                start = leaf.Parent ?? tree.Root;

            return isQuery ? RunQuery(leaf.Query, reader) : RunCommand(leaf.Command, reader);
        }

        /// <summary>
        /// Finds the node for the mnemonics from index on, passing through default nodes where no
        /// child matches, and sets the suffixes met on the way. The node reached must have a
        /// query or a command as asked.
        /// </summary>
        private static ScpiNode Walk(ScpiNode node, string[] mnemonics, int index, bool isQuery)
        {
            if (index == mnemonics.Length)
            {
                if (isQuery ? node.Query != null : node.Command != null)
                    return node;
                foreach (ScpiNode child in node.Children)
                {
                    ScpiNode found = child.IsDefault ? Walk(child, mnemonics, index, isQuery) : null;
                    if (found != null)
                        return found;
                }
                return null;
            }

            foreach (ScpiNode child in node.Children)
            {
                int? suffix;
                if (Matches(child, mnemonics[index], out suffix))
                {
                    ScpiNode found = Walk(child, mnemonics, index + 1, isQuery);
                    if (found != null)
                    {
                        SetSuffix(child, suffix);
                        return found;
                    }
                }
            }
            foreach (ScpiNode child in node.Children)
            {
                if (child.IsDefault)
                {
                    ScpiNode found = Walk(child, mnemonics, index, isQuery);
                    if (found != null)
                    {
                        SetSuffix(child, null);
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when the header mnemonic names the node in its short or long form; a node with a
        /// numeric suffix also takes trailing digits, given back as the suffix.
        /// </summary>
        private static bool Matches(ScpiNode node, string mnemonic, out int? suffix)
        {
            suffix = null;
            if (node.Answers(mnemonic))
                return true;
            if (node.NumericSuffix == null)
                return false;

            int digits = mnemonic.Length;
            while (digits > 0 && char.IsDigit(mnemonic[digits - 1]))
                digits--;
            if (digits == mnemonic.Length || digits == 0 || !node.Answers(mnemonic.Substring(0, digits)))
                return false;
            suffix = int.Parse(mnemonic.Substring(digits), CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>Sets the node's suffix element; a left-out suffix means the minimum or 1.</summary>
        private static void SetSuffix(ScpiNode node, int? suffix)
        {
            NumericSuffixDataElement element = node.NumericSuffix;
            if (element == null)
                return;
            element.Value = suffix ?? (element.UseMinimumAsDefault ? element.MinValue : 1);
        }

        private static string RunCommand(ScpiCommand command, ScpiReader reader)
        {
            DataElement suffixElement = command.RetrieveDataElement;
            int suffix = suffixElement == null ? 0 : Convert.ToInt32(suffixElement.UnlockedValue, CultureInfo.InvariantCulture);
            string message;
            ScpiStatusNumber number;
            if (!command.IsEnabled(suffix, out message, out number))
                throw new InstrumentException(number, null, string.IsNullOrEmpty(message) ? null : message);

            var transaction = new ScpiTransaction();
            ReadArguments(command.Parameters, reader, transaction);
            transaction.Commit();
            if (command.Action != null)
                command.Action.Execute();
            return null;
        }

        private static string RunQuery(ScpiQuery query, ScpiReader reader)
        {
            var transaction = new ScpiTransaction();
            ReadArguments(query.Parameters, reader, transaction);
            transaction.Commit();

            var answer = new StringBuilder();
            bool hasMethod = query.Action.QueryMethod != null;
            object value = hasMethod ? query.Action.Execute() : null;
            foreach (ScpiParameter response in query.ResponseParameters)
            {
                if (answer.Length > 0)
                    answer.Append(',');
                answer.Append(response.FormatResponse(hasMethod ? value : response.DataElement.Value));
            }
            return answer.ToString();
        }

        /// <summary>Reads one argument per parameter; a left-out optional argument takes its default.</summary>
        private static void ReadArguments(ScpiParameter[] parameters, ScpiReader reader, ScpiTransaction transaction)
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i > 0 && !reader.AtEnd)
                    reader.ReadSeparator();
                if (reader.AtEnd)
                {
                    if (!parameters[i].IsOptional)
                        throw new InstrumentException(ScpiStatusNumber.MissingParameter);
                    parameters[i].ParseDefault(transaction);
                }
                else
                {
                    parameters[i].Parse(reader, transaction);
                }
            }
            if (!reader.AtEnd)
                throw new InstrumentException(ScpiStatusNumber.ParameterNotAllowed);
        }

        /// <summary>Splits a message at the ';' that are not inside quotes.</summary>
        private static IEnumerable<string> SplitUnits(string message)
        {
            var unit = new StringBuilder();
            char quote = '\0';
            foreach (char c in message ?? string.Empty)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == ';')
                {
                    yield return unit.ToString();
                    unit.Length = 0;
                    continue;
                }
                unit.Append(c);
            }
            yield return unit.ToString();
        }
    }
}

/*
 * Maps parameter, array, overlapped-command and action objects to SCPI data: a primary string with
 * '?' removed, command and query flags, a minimum-as-default flag, an alias list and a conflict
 * flag. Every setter goes through SetScpi. SetScpi creates the entry on first registration and
 * merges into it afterwards: flags are only ever switched on, and a different string becomes an
 * alias instead of replacing the primary one. The getters return the primary string only when the
 * matching command or query flag is set, and null otherwise.
 */
using System;
using System.Collections;

namespace Keysight.SA.AppCommon
{
    /// <summary>
    /// Compare orders entries by their primary string with String.CompareTo and returns -1 whenever
    /// either argument is not a ScpiData.
    /// </summary>
    class ScpiData : IComparer
    {
        public String _scpiString;
        public bool _isQuery;
        public bool _isCommand;
        /// <summary>
        /// Only SuppressAmbiguousMnemonicCollisionWarning sets this flag; an entry it creates has
        /// no string and no command or query flag.
        /// </summary>
        public bool _intentialConflict;
        public bool _useMinimumAsDefault;
        /// <summary>
        /// Stays null until a second, different string is registered for the same object.
        /// </summary>
        public ArrayList _scpiAlias;
        //IComparer Members
        public int Compare(Object x , Object y )
         {
            ScpiData xData = x as ScpiData;
            ScpiData yData = y as ScpiData;
            if ((xData != null) && (yData != null))
                return xData._scpiString.CompareTo(yData._scpiString);
            else
              return -1;
         }
    }
    public sealed  class ScpiExtender
    {
        private Hashtable m_ScpiTable;

        public ScpiExtender()
        {
            m_ScpiTable = new Hashtable();
        }

        #region public methods
        public Hashtable ScpiTable
        {
            get { return m_ScpiTable; }
        }

        #endregion
        #region private methods
        private void SetScpi(object myobj, String scpistring, bool isQuery , bool isCommand , bool useMinimumAsDefault = false)
        {
            // A null string becomes empty, and an empty string changes nothing: no entry is
            // created and no flag is set.
            if (scpistring == null)
                scpistring = String.Empty;
            if (scpistring.Length > 0)
            {
                // Removing every '?' makes "FREQ:CENT?" and "FREQ:CENT" the same string, so a
                // query and a command for one path share the primary string and do not create an
                // alias.
                scpistring = scpistring.Replace("?", "");
                ScpiData value= null ;
                if (!m_ScpiTable.ContainsKey(myobj))
                {
                    value = new ScpiData();
                    value._scpiString = scpistring;
                    if (isQuery == true)
                        value._isQuery = true;
                    if (isCommand == true)
                        value._isCommand = true;
                    if (useMinimumAsDefault == true)
                        value._useMinimumAsDefault = true;
                    m_ScpiTable.Add(myobj, value);
                }
                else
                {
                    value = m_ScpiTable[myobj] as ScpiData;
                    if (value != null)
                    {
                        // An entry created by SuppressAmbiguousMnemonicCollisionWarning has no
                        // string yet, so the first real string becomes the primary one here.
                        if (string.IsNullOrEmpty(value._scpiString))
                            value._scpiString = scpistring;
                        else if (value._scpiString != scpistring)
                        {
                            // With primary "FREQ:CENT", registering "FREQ:CENTER" gives the alias
                            // list ["FREQ:CENTER"]; registering "FREQ:CENTER" again adds nothing.
                            if (value._scpiAlias == null)
                                value._scpiAlias = new ArrayList();
                            if (!value._scpiAlias.Contains(scpistring))
                                value._scpiAlias.Add(scpistring);
                        }
                        // Flags are only ever set to true, so SetScpiQuery after SetScpiCommand
                        // leaves both flags true.
                        if (isQuery == true)
                            value._isQuery = true;
                        if (isCommand == true)
                            value._isCommand = true;
                        if (useMinimumAsDefault == true)
                            value._useMinimumAsDefault = true;
                    }
                }
            }

        }

        private String GetScpi(object myobj,bool isCommand)
        {                            
            if (m_ScpiTable.ContainsKey(myobj))
            {
                ScpiData value= m_ScpiTable[myobj] as ScpiData;
                if (value!=null)
                {
                    // For an object registered only through SetScpiCommand, GetScpiQuery returns
                    // null even though the string is stored.
                    if ((isCommand && value._isCommand) || (!isCommand && value._isQuery ))
                        return value._scpiString;
                }
            }
            return null;    
        }
        private void SetScpiCommand(object myobj, String scpistring, bool useMinimumAsDefault = false)
        {
            SetScpi(myobj, scpistring, false, true, useMinimumAsDefault);
        }
        private String GetScpiCommand(object myobj)
        {
            return GetScpi(myobj, true);
         }
         private void SetScpiAlias(object myobj, String scpistring, bool isCommand, bool isQuery)
        {
           // The arguments are swapped on purpose: this method takes (isCommand, isQuery) and
           // SetScpi takes (isQuery, isCommand). If the object has no entry yet, the string
           // becomes the primary one, not an alias.
           SetScpi(myobj, scpistring, isQuery, isCommand, false);
        }
        private ArrayList GetScpiAlias(object myobj)
         {
            if (m_ScpiTable.ContainsKey(myobj))
            {
                ScpiData value= m_ScpiTable[myobj] as ScpiData;
                if (value!=null)
                    return value._scpiAlias;
            }

            return null;
        }
        private void SetScpiQuery(object myobj, String scpistring, bool useMinimumAsDefault = false)
        {
            SetScpi(myobj, scpistring, true, false, useMinimumAsDefault);
        }
        private String GetScpiQuery(object myobj)
        {
            return GetScpi(myobj, false);
        }
    #endregion
            #region public members
            /// <summary>
            /// The casts to object select the private overloads; without them these calls would
            /// bind to the public method itself.
            /// </summary>
            public void SetScpiCommand(Data.IParameter myobj,String scpistring)
        {
            SetScpiCommand((object)myobj, scpistring);
        }
        public String GetScpiCommand(Data.IParameter myobj)
        {       
          return GetScpiCommand((object)myobj);
        }
        public void SetScpiAlias(Data.IParameter myobj, String scpistring, bool isCommand, bool isQuery)
        {
            SetScpiAlias((object)myobj, scpistring, isCommand, isQuery);        
         }
        public ArrayList GetScpiAlias(Data.IParameter myobj)
        {
            return GetScpiAlias((object)myobj);
        }
      
        public void SetArrayScpiCommand(Data.IParameterArray myobj, String scpistring, bool useMinimumAsDefault = false)
        {
            SetScpiCommand((object)myobj, scpistring, useMinimumAsDefault);
        }
        public String GetArrayScpiCommand(Data.IParameterArray myobj)
        {           
           return GetScpiCommand((object)myobj);
        }
        public void SetArrayScpiAlias(Data.IParameterArray myobj, String scpistring, bool isCommand, bool isQuery, bool useMinimumAsDefault = false)
        {
           // Calls SetScpi directly so that useMinimumAsDefault is passed through, which the
           // private SetScpiAlias always sets to false.
           SetScpi(myobj, scpistring, isQuery, isCommand, useMinimumAsDefault);        	
        }
        public System.Collections.ArrayList GetArrayScpiAlias(Data.IParameterArray myobj)
        {
            return GetScpiAlias((object)myobj);
        }
        #region overlappedcommand
        public void SetOverlappedScpiCommand(Data.OverlappedCommand myobj, String scpistring)
        {
            SetScpiCommand((object)myobj, scpistring);
        }
        public String GetOverlappedScpiCommand(Data.OverlappedCommand myobj)
        {
            return GetScpiCommand((object)myobj);
        }
        #endregion
        public void SetScpiQuery(Data.IParameter myobj, String scpistring)
        {
            // Passing false means queries set through this method never turn on
            // minimum-as-default.
            SetScpiQuery((object)myobj, scpistring, false);
        }
        public String GetScpiQuery(Data.IParameter myobj)
        {
           
           return  GetScpiQuery((object)myobj);
        }
        #region arrayparameter
        public void SetArrayScpiQuery(Data.IParameterArray myobj, String scpistring, bool useMinimumAsDefault = false)
        {
            SetScpiQuery((object)myobj, scpistring, useMinimumAsDefault);
        }
        public String GetArrayScpiQuery(Data.IParameterArray myobj)
        {          
           return GetScpiQuery((object)myobj);
        }
        #endregion
        #region action
        public void SetImmediateActionCommand(Data.ImmediateAction myobj, String scpistring)
        {            
            SetScpiCommand((object)myobj, scpistring);
         }
        public String GetImmidateActionCommand(Data.ImmediateAction myobj)
        {            
           return GetScpiCommand((object)myobj);
        }
        #endregion
        #endregion

        /// <summary>
        /// Works on whatever table it is given. It replaces only the primary string, keeps the
        /// aliases and flags, and does nothing when the object has no entry.
        /// </summary>
        public static void ReplaceCommand(Hashtable scpiTable, object obj, string newscpi)
        {
            if (scpiTable.ContainsKey(obj))
            {
                ScpiData val = scpiTable[obj] as ScpiData ;
                val._scpiString = newscpi;
                scpiTable.Remove(obj);
                scpiTable.Add(obj, val);
            }
        }

        public void SuppressAmbiguousMnemonicCollisionWarning(Data.IScpiFactoryObject myobj)
        {
            // The entry created here has no string; a later SetScpi call fills it in through the
            // IsNullOrEmpty branch and keeps the conflict flag.
            if (!m_ScpiTable.ContainsKey(myobj))
            {
                ScpiData val = new ScpiData() ;
                val._intentialConflict = true;
                m_ScpiTable.Add(myobj, val);
            }
            else
            {
                ScpiData val = m_ScpiTable[myobj] as ScpiData ;
                if (val != null)
                    val._intentialConflict = true;
            }
        }
    }
}

/*
 * Holds named values for an object under construction. Add stores a value under a name once, and
 * Extract returns it. On a miss, Extract fails while IsFirstCreation is true; otherwise it falls
 * back to reading the public property of that name from the given object by reflection.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Keysight.SA.Data
{
    public class ParameterCache
    {
        private bool _IsFirstCreation;
        private Hashtable _Hashtable = new Hashtable();

        public void Add(String name, object value)
        {
            // A repeated name is ignored, so the first value added for a name wins; a null name
            // makes the Hashtable throw ArgumentNullException.
            if (!_Hashtable.Contains(name))
            {
                _Hashtable.Add(name, value);
            }
        }

        public object Extract(object obj, String name)
        {
            object result;
            if (_Hashtable.Contains(name))
            {
                result = _Hashtable[name];
            }
            else
            {
                // During first creation, a miss is an error rather than a property lookup.
                if (IsFirstCreation)
                {
                    String msg = String.Format("Could not find \"{0}\" in the parameter cache.", name);
                    throw new System.ArgumentException(msg);
                }
                else
                {
                    PropertyInfo pinfo = null;
                    PropertyInfo[] pinfos = obj.GetType().GetProperties();
                    // Takes the first public property whose name matches exactly and
                    // case-sensitively, then invokes its getter on obj; for "InternalUnit" this
                    // reads obj.InternalUnit.
                    foreach (PropertyInfo tpinfo in pinfos)
                    {
                        if (tpinfo.Name == name)
                        {
                            pinfo = tpinfo;
                            break;
                        }
                    }
                    if (pinfo == null)
                    {
                        String msg = String.Format("Could not find a property named \"{0}\".", name);
                        throw new System.ArgumentException(msg);
                    }
                    else
                    {
                        result = pinfo.GetGetMethod().Invoke(obj, null);
                    }
                }
            }
            return result;
        }

        public bool IsFirstCreation
        {
            get
            {
                return _IsFirstCreation;
            }
            set
            {
                _IsFirstCreation = value;
            }
        }
	}
}

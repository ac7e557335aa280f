/*
 * Base for script event handlers called by name at run time. execFunction looks up a public method
 * on the concrete subclass and invokes it, expecting an int back. ExecNcalc evaluates an NCalc
 * expression: ParameterSetter first fills its parameters, then each function call inside goes to
 * NcalcFunction. That handler treats Set(name, value) as a write through ParameterGetter and
 * invokes any other name as a public method on the subclass. GetClassData collects the types
 * marked with a given attribute.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using NCalc;
using CoreSystem.RootManagers;
using CoreSystem.AdvSystem;

namespace CoreSystem
{
    public abstract class EventClassBase
    {
        public enum EventType
        {
            Pre,
            Post,
            Select,
            Init,
            Load,
            End,
            Scene,
            Tag,
        }

        /// <summary>
        /// NULL and NORMAL share 0, so a caller cannot tell them apart by value.
        /// </summary>
        public const int NULL = 0;
        public const int NORMAL = 0;
        public const int SKIP = 1;
        public const int END = 2;

        public abstract object callFunction(string name, object[] arg);
        public abstract void ParameterSetter(Dictionary<string, object> pam);
        public abstract void ParameterGetter(string name, object value);

        protected UserDataSet _userData
        {
            get { return GameDatas.Instance.userData; }
        }
        protected SystemDataSet _systemData
        {
            get { return GameDatas.Instance.systemData; }
        }
        protected AdvDataControlUser _avgDataUser
        {
            get { return GameDatas.Instance.advDataUser; }
        }

        protected RootManager _rootManager
        {
            get { return RootManager.Instance; }
        }

        /// <summary>
        /// Returns -1 for an empty name, for "-", and when no public method of that name exists;
        /// otherwise the invoked method must return an int, since its result is cast.
        /// </summary>
        public int execFunction(string name, object[] option)
        {
            Debug.Log("execFunction= " + name + ", " + GetType());
            int result = -1;
            if (string.IsNullOrEmpty(name) || name == "-") return result;
            var method = GetType().GetMethod(name);
            if (method != null)
            {
                result = (int)method.Invoke(this, option);
            }
            return result;
        }

        public void NcalcFunction(string name, FunctionArgs args)
        {
            Debug.Log("execFunction= " + name + ", " + GetType());
            // Set to null up front, so a Set call or an unmatched name yields null as its result.
            args.Result = null;

            if (!string.IsNullOrEmpty(name))
            {
                // Set('hp', 10) evaluates both arguments and passes "hp" and the evaluated 10 to
                // ParameterGetter; the first argument must evaluate to a string.
                if (name == "Set")
                {
                    var parameterName = (string)args.Parameters[0].Evaluate();
                    var value = args.Parameters[1].Evaluate();
                    this.ParameterGetter(parameterName, value);
                }
                else
                {
                    var list = new List<object>();
                    for (int i = 0; i < args.Parameters.Length; i++)
                    {
                        list.Add(args.Parameters[i].Evaluate());
                    }
                    // All parameters are evaluated before the lookup, which picks the overload by
                    // their types; args.Result stays null when no method is found.
                    var method = GetType().GetMethod(name, list.ConvertAll(a => a.GetType()).ToArray());
                    if (method != null)
                    {
                        args.Result = method.Invoke(this, list.ToArray());
                    }


                }
            }
        }

        /// <summary>
        /// Parameters are filled and the handler is attached before Evaluate, so both are in place
        /// while the expression runs.
        /// </summary>
        public object ExecNcalc(string name)
        {
            Expression e = new Expression(name);
            this.ParameterSetter(e.Parameters);
            e.EvaluateFunction += NcalcFunction;
            return e.Evaluate();
        }


        /// <summary>
        /// Searches every type of every loaded assembly, counting attributes inherited from base
        /// classes, and returns the types that carry attributeType.
        /// </summary>
        public static List<System.Type> GetClassData(System.Type attributeType)
        {
            var list = new List<System.Type>();
            foreach (var asm in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var t in asm.GetTypes())
                {

                    if (t.GetCustomAttributes(attributeType, true).Length == 0) continue;
                    list.Add(t);
                }
            }
            Debug.Log("Create EventClassBase instance= " + list.Count);
            return list;
        }
    }
}

using System;
using System.Linq;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// This designation helps format the contextual data for Python Autocomplete display.
    /// </summary>
    public class DocumentationFormatter
    {
        /// <summary>
        /// Windows line break used for every line and blank-line separator in the tips, so changing
        /// it changes the whole tooltip layout.
        /// </summary>
        private const string NewLine = "\r\n";

        /// <summary>
        /// Takes the parsed cs_doc file (class level doc) and creates a formatted string for display
        /// by the Python Control.
        /// </summary>
        /// <param name="documentation">ClassDocumentation object</param>
        /// <returns>Formatted documentation.</returns>
        public static string FormatClassDocumention(ClassDocumentation documentation)
        {
            // Returns an empty string, never null, when there is no documentation or its summary
            // is empty. The parser starts Summary as "", so an undocumented class lands here.
            string tip = "";
            if (documentation != null && documentation.Summary != "")
                tip = "Class Summary: " + documentation.Summary;
            return tip;
        }

        /// <summary>
        /// Takes the parsed cs_doc file and creates a formatted string for display by
        /// the Python Control. 
        /// </summary>
        /// <param name="commandName">Name of parentType member</param>
        /// <param name="parentType">Type parent class</param>
        /// <param name="methodArgs">Command's args</param>
        /// <param name="docList">Documentation for member</param>
        /// <returns>Formatted documentation</returns>
        public static string FormatMemberDocumentation(
            string commandName,
            Type parentType,
            System.Collections.Generic.List<System.Reflection.ParameterInfo> methodArgs,
            System.Collections.Generic.List<ClassDocumentation> docList)
        {
            // An empty list yields null. This differs from the empty string returned further down
            // when neither a method nor a property matches, and callers see both.
            if (docList.Count == 0)
                return null;

            // GetMethods with no flags lists public instance and static methods, inherited ones
            // included. The loop runs backwards so RemoveAt does not shift entries still to be
            // checked.
            var methods = new System.Collections.Generic.List<System.Reflection.MethodInfo>(parentType.GetMethods());
            for (int i = methods.Count - 1; i > -1; i--)
            {
                var method = methods[i];
                if (method.Name != commandName)
                    methods.RemoveAt(i);
            }

            // extract the right method info from the group of methods:
            System.Reflection.MethodInfo selectedMethod = null;
            if (methods.Count > 0)
            {
                // With argument info, only an overload whose parameter types equal the given ones
                // in count, order and exact Type is taken, so a derived type does not match.
                // Without it, the first same-named method wins, and GetMethods promises no order.
                if (methodArgs != null)
                {
                    // get a list of the argument types in the overload we're looking for
                    var methodArgTypes = methodArgs.Select(x => x.ParameterType).ToList();
                    foreach (var memberInfo in methods)
                    {
                        // get the parameters for the current overload in the list:
                        var memberParms = memberInfo.GetParameters();
                        var memberArgTypes = memberParms.Select(x => x.ParameterType).ToList();
                        // ensure that the types come from the same overload, we don't want partial matches
                        if (methodArgTypes.Count() == memberArgTypes.Count())
                        {
                            bool match = true;
                            for (int i = 0; i < methodArgTypes.Count(); i++)
                            {
                                if (methodArgTypes[i] != memberArgTypes[i])
                                    match = false;
                            }
                            if (match)
                            {
                                selectedMethod = memberInfo;
                                break;
                            }
                        }
                    }
                }
                else
                    selectedMethod = methods[0];

            }

            // If no overload matched, selectedMethod stays null and the code below falls through
            // to the property branch.
            ClassDocumentation classDocs = null;
            DocumentationMemberInfo methodDocs = null;
            if (docList != null && selectedMethod != null)
            {
                // first try to find the correct member doc by matching the argument types and property type
                // if it is not found, the xml doc did not include the right overload.  if it is found, we just take
                // the first matching item...
                foreach (var classDoc in docList)
                {
                    // hits is a deferred query. Each Count() re-runs it, and each reassignment
                    // stacks another filter on the previous one.
                    var hits = from x in classDoc.Members
                               where x.Name == commandName
                               select x;
                    if (hits.Count() > 1)
                    {
                        // filter on param count and param names
                        var parms = selectedMethod.GetParameters().ToList();
                        // Example: docs for Run with 1 and 2 params, and a selected method with 2,
                        // leave only the 2-param doc.
                        hits = from x in hits where x.ParameterList.Count == parms.Count select x;

                        // filter on param names
                        if (hits.Count() > 1)
                        {
                            var paramNames = from x in parms select x.Name;
                            // Counts the documented params whose name is among the method's names,
                            // and requires that count to equal the method's param count. Method
                            // (a, b) against doc [a, b] gives 2 == 2 and matches; doc [a, c] gives
                            // 1 and is dropped.
                            Func<System.Collections.Generic.List<ArgumentInfo>, bool> filterfunc = x =>
                                {
                                    var selected = from y in x
                                                   where paramNames.Contains(y.Name)
                                                   select y;
                                    return selected.Count() == paramNames.Count();
                                };
                            hits = from x in hits where filterfunc(x.ParameterList) select x;

                        }
                    }

                    // A single name hit is taken without checking its param count; with several,
                    // the first surviving one wins.
                    if (hits.Count() > 0)
                    {
                        // found a match
                        methodDocs = hits.ToList()[0];
                        break;
                    }

                    // if we can't find a match based on the above criteria, just take the first doc with param count
                    bool found = false;
                    // Only reached when no hit survived. It finds something only when the name
                    // filter discarded every count match, and then the first same-count entry is
                    // used despite differing param names. Otherwise the next class doc is
                    // searched.
                    foreach (var x in classDoc.Members)
                    {
                        if (x.Name == commandName && x.ParameterList.Count == selectedMethod.GetParameters().Length)
                        {
                            methodDocs = x;
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        break;
                }
            }

            string desc = "";
            if (selectedMethod != null)
            {
                // handle method lookups
                var methodParms = selectedMethod.GetParameters();
                if (methodDocs != null)
                    desc += methodDocs.Summary + NewLine + NewLine;
                if (methodParms.Length > 0)
                {
                    desc += "Arguments:" + NewLine;
                    int argindex = 0;
                    foreach (var parm in methodParms)
                    {
                        Type pType = parm.ParameterType;
                        desc += parm.Name + " [" + TypeDisplayString(pType) + "]";
                        // Descriptions are paired with parameters by position, not by name, and
                        // only when both lists have the same length.
                        if (methodDocs != null && methodDocs.ParameterList.Count == methodParms.Length)
                            desc += NewLine + methodDocs.ParameterList[argindex].Description;
                        desc += NewLine + NewLine;
                        argindex++;
                    }
                }
                // Always present, so a void method shows "Returns: void".
                desc += "Returns: " + TypeDisplayString(selectedMethod.ReturnType);
                if (methodDocs != null && methodDocs.ReturnSummary != "")
                    desc += NewLine + "Description: " + methodDocs.ReturnSummary;
            }
            else
            {
                // handle property lookup
                // property may not have documentation at this point...
                System.Reflection.PropertyInfo property = parentType.GetProperty(commandName);
                if (docList != null)
                {
                    // The inner break leaves only the member loop, so a same-named member in a
                    // later class doc replaces an earlier one and the last match wins.
                    foreach (var classDoc in docList)
                    {
                        foreach (var mi in classDoc.Members)
                        {
                            if (mi.Name == commandName)
                            {
                                methodDocs = mi;
                                break;
                            }
                        }
                    }
                }
                // With no public property of that name, the result is an empty string.
                if (property != null)
                {
                    desc += "Type: " + TypeDisplayString(property.PropertyType) + NewLine;
                    if (methodDocs != null)
                        desc += "Description: " + methodDocs.Summary;
                }
            }

            return desc;
        }

        /// <summary>
        /// Returns the simplified type string.
        /// </summary>
        /// <param name="type">the type to simplify
        /// </param>
        /// <returns>Simplified displayable type string</returns>
        public static string TypeDisplayString(Type type)
        {
            // Type.Name carries the generic arity suffix, so only the IList<T> interface gives
            // "list"; List<int> falls to the default and yields "list`1".
            switch (type.Name)
            {
                case "Double":
                case "Int64":
                case "Int32":
                    return "number";
                case "IList`1":
                    return "list";
                default:
                    // Nullable<T> is unwrapped, so int? also shows as "number".
                    if (type.Name == "Nullable`1")
                    {
                        Type argtype = Nullable.GetUnderlyingType(type);
                        return TypeDisplayString(argtype);
                    }
                    break;
            }
            // Anything else is the lowercased short name: String gives "string" and Int32[] gives
            // "int32[]".
            return type.Name.ToLower();
        }
    }
}

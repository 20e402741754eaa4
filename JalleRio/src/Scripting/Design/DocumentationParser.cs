using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// This file parses the class documentation file generated during the build process.
    /// This class contains the summary and other detailed information on each method.
    /// This data is used in the Python control for code completion and IntelliSense.
    /// </summary>
    public static class DocumentationParser
    {
        /// <summary>
        /// This creates a dictionary from the specified cs_doc.xml file. 
        /// </summary>
        /// <param name="docFile">string path to the cs_doc.xml file</param>
        /// <returns>Resulting dictionary of class documentation</returns>
        public static Dictionary<string, ClassDocumentation> GenerateClassDocumentationDict(string docFile)
        {
            // Returns null when the file is missing, empty or lacks the expected root layout.
            // Otherwise the dictionary is keyed by the short class name without namespace, so
            // same-named classes from different namespaces share one entry.
            var classDict = new Dictionary<string, ClassDocumentation>();
            string text = ReadXmlDocFile(docFile);
            XmlNodeList members = GetXmlMemberList(text);
            if (members == null)
                return null;
            foreach (XmlNode x in members)
            {
                CreateClassDocumentation(x, classDict);
            }
            return classDict;
        }

        /// <summary>
        /// A missing file becomes "" so the caller returns null instead of throwing. A file that
        /// exists but cannot be read still throws.
        /// </summary>
        private static string ReadXmlDocFile(string docFile)
        {
            if (File.Exists(docFile))
            {
                string xmltext = File.ReadAllText(docFile);
                return xmltext;
            }
            return "";
        }

        private static XmlNodeList GetXmlMemberList(string xml)
        {
            if (xml == "")
                return null;
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities. Malformed XML
            // throws XmlException, which is not caught here.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            // these overall tags appear to be unchanging, so doing a direct index here
            if (doc.ChildNodes.Count > 1)
            {
                // Expects the XML declaration at index 0 and the doc root at index 1, then inside
                // the root the assembly node at index 0 and the members node at index 1. A file
                // with no declaration and nothing else at top level returns null.
                XmlNode classnode = doc.ChildNodes[1];
                // get the items in the assembly node tag
                if (classnode.ChildNodes.Count > 1)
                {
                    XmlNode memberList = classnode.ChildNodes[1];
                    // this comprised of all of the class and member definitions
                    return memberList.ChildNodes;
                }
            }
            return null;
        }

        private static void CreateClassDocumentation(XmlNode classnode, Dictionary<string, ClassDocumentation> existingClassDict)
        {
            // Non-element children such as comments have no attribute collection and are skipped.
            if (classnode.Attributes == null)
                return;

            string assemblyName = classnode.Attributes["name"].InnerText;
            // presuming that the call types do not contain a post number.  we also want to
            // remove parameter types from member names that have multiple overloads
            string fullyQualifiedMethodName = "";
            // Overloads lose their parameter list here, e.g. "M:Ns.Tool.Run(System.Int32)" becomes
            // "M:Ns.Tool.Run". All overloads therefore share one name and are told apart later by
            // their param entries.
            if (!assemblyName.Contains("("))
                fullyQualifiedMethodName = assemblyName;
            else
                fullyQualifiedMethodName = assemblyName.Substring(0, assemblyName.IndexOf('('));

            // Example: "M:Ns.Tool.Run" splits into "M" and "Ns.Tool.Run". A name without a colon
            // prefix is dropped.
            var splits = fullyQualifiedMethodName.Split(new char[] { ':' });

            // should only see 2 splits at this point unless this is a method with 0 arguments in which case we will
            // see a  pseudo "empty" argument=> '()'
            if (splits.Length < 2)
                return;

            bool isClass = false;
            DocumentationMemberInfo.AttributeType attribType;
            // The prefix is the doc ID kind letter. Type entries use Field only as a placeholder,
            // since no member is created for them; any other prefix is also recorded as Field.
            switch (splits[0])
            {
                case "M":
                    attribType = DocumentationMemberInfo.AttributeType.Method;
                    break;
                case "P":
                    attribType = DocumentationMemberInfo.AttributeType.Property;
                    break;
                case "T":
                    isClass = true;
                    attribType = DocumentationMemberInfo.AttributeType.Field;
                    break;
                default:
                    attribType = DocumentationMemberInfo.AttributeType.Field;
                    break;
            }

            // Example: "T:Ns.Tool" gives lineage [Ns] and class Tool, while "M:Ns.Tool.Run" gives
            // lineage [Ns], class Tool and method Run. A nested class path keeps only its
            // innermost class name.
            var parents = new System.Collections.Generic.List<string>(splits[1].Split(new char[] { '.' }));
            System.Collections.Generic.List<string> lineage = new System.Collections.Generic.List<string>();
            string classname = "";
            string methodname = "";
            if (isClass)
            {
                if (parents.Count > 1)
                {
                    // the root is redundant since it is always Scripting
                    lineage.AddRange(parents.GetRange(0, parents.Count - 1));
                    // the classname would then become the last entry in the list...
                    classname = parents[parents.Count - 1];
                }
                else
                    // ignore scriptBase
                    return;
            }
            else
            {
                // A member needs at least a namespace, a class and a member part; shorter paths
                // are skipped.
                if (parents.Count > 2)
                {
                    lineage.AddRange(parents.GetRange(0, parents.Count - 2));

                    // grab the parent class...
                    classname = parents[parents.Count - 2];
                    // and the actual method name within the parent class
                    methodname = parents[parents.Count - 1];
                }
                else
                    // ignore scriptBase
                    return;
            }

            ClassDocumentation classObj = null;
            // Lineage is set only when the entry is first created, so later nodes for the same
            // short class name keep that first lineage.
            if (existingClassDict.ContainsKey(classname))
            {
                // use existing (we may have a situation where multiple classes are used to generate one
                // documentation base).  We also may have a situation where employ multiple partial
                // classes...
                classObj = existingClassDict[classname];
            }
            else
            {
                // make a new class for the class dictionary...
                classObj = new ClassDocumentation(classname);
                classObj.Lineage = lineage;
                existingClassDict.Add(classname, classObj);
            }

            DocumentationMemberInfo memberInfo = null;
            // Every member node adds a new entry, even for an overload already listed. Members may
            // therefore hold several entries with one Name, and the formatter picks among them by
            // param count and names.
            if (!isClass)
            {
                // Only "#ctor" is recognized as a constructor; any other name keeps the kind from
                // its prefix.
                if (methodname == "#ctor")
                    attribType = DocumentationMemberInfo.AttributeType.Constructor;
                // create a new member info item and attach it to our list...
                memberInfo = new DocumentationMemberInfo(methodname, attribType);
                // add this member info to the classObject
                classObj.Members.Add(memberInfo);
            }

            foreach (XmlNode child in classnode.ChildNodes)
            {
                switch (child.Name)
                {
                    // A type's summary ends processing of its node. A later type node with the
                    // same short class name overwrites the summary.
                    case "summary":
                        // Only the summary is trimmed; param and returns text keep their
                        // surrounding whitespace from the XML.
                        string summary = child.InnerText.Trim();
                        if (isClass)
                        {
                            classObj.Summary = summary;
                            // nothing else we need to grab from the node
                            return;
                        }
                        memberInfo.Summary = summary;
                        break;
                    case "param":
                        // attributes are param name
                        string argname = child.Attributes["name"].InnerText;
                        string argtext = child.InnerText;
                        var arginfo = new ArgumentInfo(argname);
                        arginfo.Description = argtext;
                        // Params are stored in the order their tags appear, and the formatter
                        // pairs them with method parameters by that position.
                        memberInfo.ParameterList.Add(arginfo);
                        break;
                    case "returns":
                        // grab the returns summary
                        string returnsText = child.InnerText;
                        memberInfo.ReturnSummary = returnsText;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Comprised of Documentation for Members.  
    /// </summary>
    public class ClassDocumentation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="classname">Class name</param>
        internal ClassDocumentation(string classname)
        {
            // Summary starts as "" because the formatter tests it against "". Lineage stays null
            // until the parser sets it.
            ClassName = classname;
            Summary = "";
            Members = new System.Collections.Generic.List<DocumentationMemberInfo>();
        }

        /// <summary>
        /// Name of the Class
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        /// Summary of the Class
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// Documentation for Members in the class.
        /// </summary>
        public System.Collections.Generic.List<DocumentationMemberInfo> Members { get; private set; }

        /// <summary>
        /// The lineage for this class should be something like: ['Scripting'].
        /// </summary>
        public System.Collections.Generic.List<string> Lineage { get; set; }

        /// <summary>
        /// To string override
        /// </summary>
        /// <returns>To string</returns>
        public override string ToString()
        {
            return "Name: " + ClassName;
        }
    }

    /// <summary>
    /// Documentation for specific class members.
    /// </summary>
    public class DocumentationMemberInfo
    {
        /// <summary>
        /// Contrustor
        /// </summary>
        /// <param name="methodname">Method name</param>
        /// <param name="type">Attribute type</param>
        internal DocumentationMemberInfo(string methodname, AttributeType type)
        {
            Name = methodname;
            AttribType = type;
            // Summary and ReturnSummary start as "", which the formatter treats as undocumented.
            Summary = "";
            ReturnSummary = "";
            ParameterList = new System.Collections.Generic.List<ArgumentInfo>();
        }

        /// <summary>
        /// Field doubles as the placeholder for type entries and for any unrecognized doc ID
        /// prefix.
        /// </summary>
        public enum AttributeType
        {
            Constructor,
            Method,
            Field,
            Property
        }

        /// <summary>
        /// Name of the method
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// List of argumentinfo objects
        /// </summary>
        public System.Collections.Generic.List<ArgumentInfo> ParameterList { get; private set; }

        /// <summary>
        /// Attribute type
        /// </summary>
        public AttributeType AttribType { get; private set; }

        /// <summary>
        /// Summary of what the method does
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// Return summary
        /// </summary>
        public string ReturnSummary { get; set; }

        /// <summary>
        /// To string override
        /// </summary>
        /// <returns>To string</returns>
        public override string ToString()
        {
            return string.Format("Member: {0} {1}", Name, AttribType.ToString());
        }
    }


    /// <summary>
    /// Documentation for an individual parameter
    /// </summary>
    public class ArgumentInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of parameter</param>
        internal ArgumentInfo(string name)
        {
            Name = name;
            Description = "";
        }

        /// <summary>
        /// Parameter's name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Parameter description
        /// </summary>
        public string Description { get; set; }
    }

}

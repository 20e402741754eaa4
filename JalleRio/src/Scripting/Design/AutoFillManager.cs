/*
 * Produces autocomplete suggestions for the current line of an IronPython script. AutoFillManager
 * tokenizes the line with the IronPython tokenizer, and Parse walks the tokens backwards into
 * CommandElement pieces. With a single piece, the suggestions are the root variables whose names
 * start with the typed text. Otherwise TryChainClasses follows the chain by reflection from the
 * root's type to the final type, and ClassSummary turns that type's members into
 * CommandDocumentation entries through GenerateDocumentation. The class documentation dictionary
 * is static: the first instance loads it from HC.xml, and all later instances share it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Hosting.Providers;
using IronPython.Compiler;
using Microsoft.Scripting.Runtime;
using Microsoft.Scripting;
using System.Reflection;
using System.Collections;
using TokenKind = IronPython.Compiler.TokenKind;


namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// One suggestion entry: a name, its kind, the type it belongs to and a description text that
    /// the list and the signature views show.
    /// </summary>
    public class CommandDocumentation
    {
        /// <summary>
        /// Root marks a top-level variable; the other kinds mark members reached through a dot.
        /// </summary>
        public enum CommandType
        {
            Root,
            Method,
            Property,
            Indexer
        }
        public readonly string Name;
        public readonly CommandType CmdType;
        /// <summary>
        /// For members this is the type that declares the member. For Root entries it is the
        /// variable's own type, and it is null for the fixed names in GetBaseDocumentation.
        /// </summary>
        public readonly System.Type ParentType;
        public readonly string Description;

        /// <summary>
        /// Only SignatureString reads this; while it stays zero, no overload suffix is shown.
        /// </summary>
        public int OverloadCount = 0;

        public CommandDocumentation(string name, string description, CommandType cmdType, System.Type classType)
        {
            this.Name = name;
            this.Description = description;
            this.CmdType = cmdType;
            this.ParentType = classType;
        }

        /// <summary>
        /// Short label for the suggestion list: "Name()" for methods, "Name[]" for indexers, and
        /// the bare name for roots and properties.
        /// </summary>
        public override string ToString()
        {
            string str = Name;
            switch (CmdType)
            {
                case CommandType.Method:
                    str += "()";
                    break;
                case CommandType.Indexer:
                    str += "[]";
                    break;
            }
            return str;
        }
        /// <summary>
        /// Longer label with arguments. For example, a method "Add" whose arguments render as "a,
        /// b=1" and whose OverloadCount is 2 gives "Add(a, b=1) (+ 2 overloads)".
        /// </summary>
        public virtual string SignatureString()
        {
            string str = Name;
            switch (CmdType)
            {
                case CommandType.Method:
                    str += String.Format("({0})", MethodArgumentsSignature());
                    if (OverloadCount > 0)
                    {
                        str += String.Format(" (+ {0} overloads)", OverloadCount);
                    }
                    break;
                case CommandType.Indexer:
                    str += "[]";
                    break;
            }

            return str;
        }

        /// <summary>
        /// The base version has no argument data and returns "", so a plain CommandDocumentation of
        /// kind Method still renders as "Name()".
        /// </summary>
        public virtual string MethodArgumentsSignature()
        {
            return "";
        }

        public bool IsRoot
        {
            get
            {
                return CmdType == CommandType.Root;
            }
        }
    }
    /// <summary>
    /// Method entry that keeps the reflected parameters so that the signature can list their names
    /// and defaults.
    /// </summary>
    public class MethodDocumentation : CommandDocumentation
    {
        public MethodDocumentation(string name, string description, System.Type classType, List<ParameterInfo> argDocs) : base(name, description, CommandType.Method, classType)
        {
            this.ArgDocList = argDocs;
        }

        public List<ParameterInfo> ArgDocList { get; private set; }

        public override string MethodArgumentsSignature()
        {
            string str = "";
            // The loop counts from one so that i equals Count exactly on the last parameter, which
            // is the one that gets no trailing comma. For example, x with no default, y defaulting
            // to null and z defaulting to "a" render as "x, y=None, z='a'".
            for(int i = 1; i <= ArgDocList.Count; i++)
            {
                //Arg desc name
                str += ArgDocList[i - 1].Name;
                
                //Print default vals
                object defVal = ArgDocList[i-1].DefaultValue;
                // ParameterInfo.DefaultValue is DBNull.Value for a parameter with no default, so
                // such a parameter shows only its name.
                if(defVal != System.DBNull.Value)
                {
                    
                    // A null default is shown in Python spelling.
                    if (defVal == null)
                    {
                        str += "=None";
                    }
                    else if(defVal is string)
                    {
                        str += "='" + defVal + "'";
                    }
                    else
                    {
                        // Other values use their ToString, so a default of true shows as "=True",
                        // which matches the Python literal.
                        str += "=" + defVal;
                    }
                }

                //Commas
                if(i != ArgDocList.Count)
                {
                    str += ", ";
                }
            }

            return str;
        }
    }
    /// <summary>
    /// Owns the root variable list and the tokenizing engine, and answers GetSuggestions calls for
    /// one line at a time.
    /// </summary>
    public class AutoFillManager
    {
                
        /// <summary>
        /// The dictionary is keyed by the simple class name (Type.Name), not the full name. Because
        /// it is static, it is filled only once per process.
        /// </summary>
        static Dictionary<string, ClassDocumentation> ClassDocumentationDict { get; set; }
        /// <summary>
        /// Top-level variables that can start a chain, each pairing a script name with a .NET type.
        /// </summary>
        internal List<ClassSummary> RootItemList { get; set; }

        /// <summary>
        /// The engine is used only to wrap line text as a source unit for the tokenizer in
        /// lineToTokens.
        /// </summary>
        private ScriptEngine engine;
        private LanguageContext langCtx;

        /// <summary>
        /// Each tuple supplies a variable name and its type. The engine is created last, and
        /// GetSuggestions depends on it through lineToTokens.
        /// </summary>
        public AutoFillManager(List<Tuple<string, Type>> objectlist)
        {
            //Autocomplete
            string baseDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // HC.xml is expected in the same directory as the executing assembly.
            string xmlPath = baseDirectory + "\\HC.xml";


            //Clear root list
            RootItemList = new List<ClassSummary>(); 
            //Build list from each class build
            BuildRootList(objectlist);

            //One time generation of all documentation strings from HC.xml
            if (ClassDocumentationDict == null)
            {
                // Only the first instance reaches this point. A null result from the parser is
                // replaced by an empty dictionary, so GenerateDocumentation and
                // GetBaseDocumentation can call ContainsKey without null checks.
                ClassDocumentationDict = DocumentationParser.GenerateClassDocumentationDict(xmlPath);
                if(ClassDocumentationDict == null)
                {
                    ClassDocumentationDict = new Dictionary<string, ClassDocumentation>();
                }
            }

            engine = IronPython.Hosting.Python.CreateEngine();
            langCtx = HostingHelpers.GetLanguageContext(engine);
        }

        /// <summary>
        /// A null list leaves the root list empty. Duplicate names are kept in the order given.
        /// </summary>
        private void BuildRootList(List<Tuple<string, Type>> objectlist)
        {
            if(objectlist != null)
            {
                foreach (Tuple<string, Type> t in objectlist)
                {
                    // ClassSummary takes the type first and the name second, the reverse of the
                    // tuple order.
                    ClassSummary item = new ClassSummary(t.Item2, t.Item1);
                    RootItemList.Add(item);
                }
            }

            
        }

        /// <summary>
        /// Get all matching commands that could be typed at the end of the lineText.
        /// </summary>
        /// <param name="lineText"></param>
        /// <returns></returns>
        public List<CommandDocumentation> GetSuggestions(string lineText)
        {
            /** LINE PROCESSING INTO COMMAND ELEMENTS *********/
          
            List<Token> tokenList = lineToTokens(lineText).ToList();
            // Parse returns the pieces in source order. It returns null for a comment token, for
            // an unmatched closing bracket, or for a line made only of a trailing "(".
            List<CommandElement> items = Parse(tokenList);
            // A first piece with no tokens comes from a line that is just "." (Parse makes an
            // empty piece for a trailing dot), so nothing can be completed.
            if (items == null || items.Count == 0 || items[0].Value == null)
            {
                return null;
            }
            /** END OF LINE PROCESSING ***************/
            
            /** Simple case: start of command: must be a top-level object or top level function ***/
            if (items.Count == 1)
            {
                // A lone piece is a partly typed root name. For example, "da" suggests a root
                // named "Data".
                List<CommandDocumentation> suggestedItems = new List<CommandDocumentation>();
                foreach (ClassSummary c in RootItemList)
                {
                    // This is a prefix match that ignores case, unlike the exact match used when
                    // the chain is followed below.
                    if (c.VariableName.ToUpper().StartsWith(items[0].Value.ToUpper()))
                    {
                        // Root entries get their description from GetBaseDocumentation through
                        // GenerateDocumentation.
                        CommandDocumentation autoCompleteItem = GenerateDocumentation(c.VariableName, CommandDocumentation.CommandType.Root, c.Type, null);
                        suggestedItems.Add(autoCompleteItem);
                    }
                }

                // When no root matches, the result is an empty list rather than null.
                return suggestedItems;
            }

            /** We are not at the start of a chain. Go through chain ***/
            Type retType = null;

            //Loop through all possible root class autofill
            foreach (ClassSummary c in RootItemList)
            {
                //If root name is match + has non-null class type
                if (c.VariableName == items[0].Value && c.Type != null)
                {
                    //Try to parse the rest based on being indexer or not
                    bool isIndexer = items[0].Type == CommandElement.ElementType.Indexer;
                    // The root piece is removed so that TryChainClasses starts at the first member
                    // after it. isIndexer carries whether the root itself was indexed, as in
                    // "rows[0].".
                    items.RemoveAt(0);
                    // On success, TryChainClasses has also trimmed items so that items[0] is the
                    // final, partly typed piece, or the empty piece left by a trailing dot.
                    if (TryChainClasses(items, c.Type, isIndexer, out retType))
                    {
                        /** Final return the required documentation ***/
                        List<CommandDocumentation> suggestedItems = new List<CommandDocumentation>();
                        // This summary has no variable name; it exists only to list the members of
                        // the resolved type.
                        ClassSummary ctext = new ClassSummary(retType);
                        foreach (CommandDocumentation cmd in ctext.GetAllMemberDocs(this))
                        {
                            // A trailing dot (null Value) lists every member. Otherwise the name
                            // must match the whole member name, ignoring case. For example,
                            // "obj.name" returns "Name", while "obj.Na" returns an empty list.
                            if (items[0].Value == null || cmd.Name.ToUpper() == items[0].Value.ToUpper())
                            {
                                suggestedItems.Add(cmd);
                            }
                        }
                        // The first root whose chain resolves decides the result.
                        return suggestedItems;
                    }
                }
            }

            // The result is null when no root has this name or none of their chains could be
            // followed.
            return null;
        }

        /// <summary>
        /// The enumeration is lazy and stops before the EndOfFile token, which is never yielded.
        /// GetSuggestions materializes it once with ToList.
        /// </summary>
        IEnumerable<Token> lineToTokens(string lineText)
        {
            /* Start of tokenization */
            SourceUnit src = HostingHelpers.GetSourceUnit(engine.CreateScriptSourceFromString(lineText));
            Tokenizer tokenizer = new Tokenizer();
            tokenizer.Initialize(src);

            Token token = tokenizer.GetNextToken();
            while (token.Kind != TokenKind.EndOfFile)
            {
                yield return token;
                token = tokenizer.GetNextToken();
            }
        }

        private List<Token> getParenOrBracketContents(List<Token> tokens, bool bracket, out bool terminated)
        {
            terminated = true;
            return null;
        }

        //Go through the chain of command elements. This will return the type of the command we are currently at the end of, or null if 
        //we could not follow the chain.
        //We go front to back, because we need to see what the class is of the first element to parse the second, etc.
        //example: C is a class, C.Function()[0].SubFunction returns
            //Go to Root class type
            //Find function Function() of C.
            //Get the return type of Function(), which is PropertType A
            //Find indexer "[0]" of class A when taking arguments of type int (correct "0") and get the return type, B.
            //return type of class B is the indexer.
            //Go to the class B and and find sub function "SubFunction" and the props/methods available from B and its super classes.
        private bool TryChainClasses(List<CommandElement> items, Type curType, bool rootIsIndexer, out Type result)
        {
            // result stays null on every path that returns false.
            result = null;
            List<MemberInfo> allItems;
            CommandElement curCommand;
            Type child, retType;

            //Bad cases -- no more elements to go through chain with
            if (items == null || items.Count == 0)
            {
                // Running out of pieces means there is no final piece left to complete.
                return false;
            }

            //We found the type, all items got matched.
            if (items.Count == 1 && curType != null && !rootIsIndexer)
            {
                // The one remaining piece is the word being completed, so curType is the type
                // whose members are offered. An indexed root must first be resolved through its
                // indexer, which is why rootIsIndexer blocks this case.
                result = curType;
                return true;
            }
            //type was followed by "."
            if (items.Count == 2 && curType != null && items[0].Type == CommandElement.ElementType.None)
            {
                items.RemoveAt(0);
                result = curType;
                return true;
            }

            /* We still have items to go through. Get all members and class type of the first element. */
            if (rootIsIndexer)
            {
                // For an indexed root there is no piece to match by name. The first indexer of
                // curType is taken whatever its argument types, and no piece is consumed because
                // the caller already removed the root.
                curCommand = null;
                allItems = GetIndexers(curType).Select(x => (MemberInfo)x).ToList(); ;
            }
            else
            {
                curCommand = items[0];
                switch (curCommand.Type)
                {
                    case CommandElement.ElementType.Property:
                        allItems = GetProperties(curType).Select(x => (MemberInfo)x).ToList();
                        break;
                    case CommandElement.ElementType.Method:
                        // Type.GetMethods returns public static and instance methods, inherited
                        // ones included. The first method with a matching name wins, so the return
                        // type of an overloaded method comes from whichever overload reflection
                        // lists first.
                        allItems = curType.GetMethods().Select(x => (MemberInfo)x).ToList();
                        break;
                    case CommandElement.ElementType.Indexer:
                        allItems = GetIndexers(curType).Select(x => (MemberInfo)x).ToList();
                        break;
                    // A piece whose kind is unknown is matched against properties, methods and
                    // indexers together.
                    case CommandElement.ElementType.None:
                        allItems = GetProperties(curType).Select(x => (MemberInfo)x).ToList();
                        allItems.AddRange(curType.GetMethods().Select(x => (MemberInfo)x).ToList());
                        allItems.AddRange(GetIndexers(curType).Select(x => (MemberInfo)x).ToList());
                        break;
                    default:
                        // ElementType has only four values, so this is reached only for a value
                        // outside the enum.
                        throw new NotImplementedException("Member type not implemented.");
                }
            }
            
            //Find type of this item
            child = null;
            foreach (MemberInfo m in allItems)
            {
                // Tokens[0] is the piece's name, because Parse inserts the name token at the front
                // of every named piece.
                if (rootIsIndexer || m.Name == curCommand.Tokens[0].Image)
                {
                    // The property's type, or the method's return type, becomes the type for the
                    // next step of the chain.
                    if (m is PropertyInfo)
                    {
                        child = ((PropertyInfo)m).PropertyType;
                    }
                    else if (m is MethodInfo)
                    {
                        child = ((MethodInfo)m).ReturnType;
                    }
                    // Only the first member whose name matches is used.
                    break;
                }
            }

            //There are remaining classes to be parsed.
            if (child != null)
            {

                if (!rootIsIndexer)
                {
                    // The matched piece is consumed; in the indexed-root case, clearing the flag
                    // is what moves the chain forward. Each call therefore makes progress and the
                    // recursion ends.
                    items.RemoveAt(0);
                }

                // Trace for "a.B.C.": after the root, items are [B, C, empty]. B resolves to type
                // TB and leaves [C, empty]. C resolves to TC and leaves [empty]. That single piece
                // then returns TC.
                return TryChainClasses(items, child, false, out result);
            }
            else
            {
                // No member of curType has this name, so GetSuggestions moves on to the next root.
                return false;
            }
        }
        
        /// <summary>
        /// Indexers are the public properties that take index parameters.
        /// </summary>
        private List<PropertyInfo> GetIndexers(Type curType)
        {
            List<PropertyInfo> infos = new List<PropertyInfo>(curType.GetProperties());
            infos = infos.Where(x => x.GetIndexParameters().Length > 0).ToList();
            return infos;
        }

        /// <summary>
        /// This is the complement of GetIndexers. The loop runs backwards so that RemoveAt does not
        /// shift the items still to be checked.
        /// </summary>
        private List<PropertyInfo> GetProperties(Type curType)
        {
            List<PropertyInfo> infos = new List<PropertyInfo>(curType.GetProperties());
            for (int i = infos.Count - 1; i > -1; i--)
            {
                PropertyInfo info = infos[i];
                ParameterInfo[] parameters = info.GetIndexParameters();
                if (parameters.Length != 0)
                {
                    infos.RemoveAt(i);
                }
            }
            return infos;
        }

        /// <summary>
        /// Root entries are delegated to GetBaseDocumentation. For members, documentation is
        /// collected for the parent type and then for each base type in turn, most derived first,
        /// and the list is passed to DocumentationFormatter. Passing non-null methodArgs produces a
        /// MethodDocumentation whatever the type argument is.
        /// </summary>
        public CommandDocumentation GenerateDocumentation(string commandName, CommandDocumentation.CommandType type, System.Type parentType, List<ParameterInfo> methodArgs)
        { 
            //Localize
            List<ClassDocumentation> javaDoc = new List<ClassDocumentation>();
        
            
            if (type == CommandDocumentation.CommandType.Root)
            {
                return GetBaseDocumentation(commandName);
            }
            
            
            // A member with no declaring type cannot be looked up, so the result is null.
            if(parentType == null)
            {
                return null;
            }
           
            if(ClassDocumentationDict.ContainsKey(parentType.Name))
            {
                ClassDocumentation cd = ClassDocumentationDict[parentType.Name];
                javaDoc.Add(cd);
            }

            // The walk stops after System.Object, whose BaseType is null.
            Type parent = parentType.BaseType;
            while(parent != null)
            {
                if(ClassDocumentationDict.ContainsKey(parent.Name))
                {
                    javaDoc.Add(ClassDocumentationDict[parent.Name]);
                }
                parent = parent.BaseType;
            }

            string descriptionToUse = DocumentationFormatter.FormatMemberDocumentation(commandName, parentType, methodArgs, javaDoc);
            // A null description is turned into "", so every member entry carries a non-null
            // description.
            if (String.IsNullOrEmpty(descriptionToUse))
            {
                descriptionToUse = "";
            }

            if (methodArgs != null)
            {
                MethodDocumentation md = new MethodDocumentation(commandName, descriptionToUse, parentType, methodArgs);
                return md;
            }
            else
            {
                CommandDocumentation cmdDoc = new CommandDocumentation(commandName, descriptionToUse, type, parentType);

                return cmdDoc;
            }
        }

        /// <summary>
        /// Root names are matched exactly and with case. Roots with a null type are skipped.
        /// </summary>
        private CommandDocumentation GetBaseDocumentation(string commandName)
        {
            if (RootItemList != null)
            {
                foreach (ClassSummary c in RootItemList)
                {
                    if (c.Type != null && c.VariableName == commandName)
                    {
                        ClassDocumentation cd = null;
                        if (ClassDocumentationDict.ContainsKey(c.ClassName))
                        {
                            cd = ClassDocumentationDict[c.ClassName];
                        }
                        // cd is null when the class is not in the dictionary; the null-conditional
                        // then passes a null description.
                        CommandDocumentation cmdDoc = new CommandDocumentation(commandName, cd?.Summary, CommandDocumentation.CommandType.Root, c.Type);
                        return cmdDoc;
                    }
                }
            }

            // These fixed script names have no type and get hard-coded descriptions.
            switch (commandName)
            {
                case "cancelsubmit":
                    return new CommandDocumentation(commandName, "If True, the sub-inspection is prevented from being submitted when a user clicks 'Submit'",
                        CommandDocumentation.CommandType.Root, null);
                case "testid":
                    return new CommandDocumentation(commandName, "The ID of the test which triggered the OnChange event. Also used for formula button clicks.",
                       CommandDocumentation.CommandType.Root, null);
            }
            // Unknown root names have no documentation.
            return null;
        }

        /// <summary>
        /// Plain string helpers that work on raw text, not on tokens.
        /// </summary>
        public class LineParsing
        {
            /// <summary>
            /// Get the string of the current line that we are querying autocompletion on.
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            public static string GetCurrentLine(string input)
            {
                // The substring starts at the newline itself, so the result keeps that character.
                // For example, "a\nb.c" gives "\nb.c".
                int newlineIndex = input.LastIndexOfAny(new char[] { '\r', '\n' });

                if (newlineIndex != -1)
                {
                    input = input.Substring(newlineIndex, input.Length - newlineIndex);
                }
                return input;
            }

            /// <summary>
            /// Strip an open parentheses. This happens if we type: A = (A 
            /// However, this is largely useless now that we are using a full parser.
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            public static string StripOpenParens(string input)
            {
                // The "(" must come after the last "." and the last ")". For example, "x = (foo"
                // becomes "x = ", while "f(a).b" is returned unchanged.
                if (input.LastIndexOf('(') > input.LastIndexOf('.') &&
                       input.LastIndexOf('(') > input.LastIndexOf(')'))
                {
                    input = input.Substring(0, input.LastIndexOf('('));
                }
                return input;
            }

            /// <summary>
            /// Get the argument index of the current line, or -1 if not
            /// currently in an argument statement.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public static int GetCurrentArgIndex(string context)
            {
                // The count is of comma-separated parts after the last unclosed "(", so it starts
                // at 1. "f(" gives 1 and "f(a, b" gives 2.
                context = GetCurrentLine(context);

                if (context.LastIndexOf('(') > context.LastIndexOf('.') &&
                       context.LastIndexOf('(') > context.LastIndexOf(')'))
                {
                    int index = context.LastIndexOf('(');
                    context = context.Substring(index, context.Length - index);
                    string[] proc = context.Split(new char[] { ',' });
                    return proc.Length;
                }
                return -1;
            }

        }


        /// <summary>
        /// Walks the tokens backwards from the end of the line. It stops at the start of the
        /// expression: an assignment, an unmatched "(" or "[", a colon, a semicolon or an equality
        /// token outside brackets. Each name token closes a piece together with the call or index
        /// tokens collected after it.
        /// </summary>
        public static List<CommandElement> Parse(List<Token> tokens)
        {

            // A trailing "(" is dropped, so "obj.Do(" is completed as "obj.Do", with Do treated as
            // a property piece. This changes the caller's list.
            if (tokens.Count > 0 && tokens.Last().Kind == TokenKind.LeftParenthesis)
            {
                tokens.RemoveAt(tokens.Count - 1);
            }
            if (tokens.Count == 0)
            {
                return null;
            }

            List<CommandElement> retCommandElements = new List<CommandElement>();
            ElementParseState ps = new ElementParseState();
            // This stays true only until the first token from the end has been handled. As a
            // result, only a dot that is the very last token creates the empty piece.
            bool possibleBeginning = true;

            foreach (Token t in tokens.Reverse<Token>())
            {

                // The scan stops at "=", so "x = obj.a" completes only "obj.a".
                if (t.Kind == TokenKind.Assign)
                {
                    break;
                }
                if (t.Kind == TokenKind.Comment)
                {
                    // Any comment token cancels the suggestions.
                    return null;
                }
                //Member access. A trailing "." starts an empty element.
                if (t.Kind == TokenKind.Dot && !ps.Captured)
                {
                    // Only a trailing dot creates the empty piece, of kind None.
                    if (possibleBeginning)
                    {
                        retCommandElements.Add(new CommandElement(ps.Tokens, CommandElement.ElementType.None));
                        ps.Tokens = new List<Token>();
                    }

                    // Dots anywhere else only separate pieces.
                    possibleBeginning = false;
                    continue;
                }
                //Name of an element, followed by its call or index arguments
                else if (t.Kind == TokenKind.Name && !ps.Captured)
                {

                    CommandElement.ElementType type;
                    // ps.Tokens already holds whatever followed this name, so a leading "(" marks
                    // a call and a leading "[" an index. For example, in "a.b(1)." the tokens "(",
                    // "1", ")" are collected first, and b becomes a Method piece.
                    if (ps.Tokens.Count > 0 && ps.Tokens[0].Kind == TokenKind.LeftParenthesis)
                    {
                        type = CommandElement.ElementType.Method;
                    }
                    else if (ps.Tokens.Count > 0 && ps.Tokens[0].Kind == TokenKind.LeftBracket)
                    {
                        type = CommandElement.ElementType.Indexer;
                    }
                    else
                    {
                        type = CommandElement.ElementType.Property;
                    }

                    // Putting the name at index 0 makes it both the piece's Value and the key that
                    // TryChainClasses matches on.
                    ps.Tokens.Insert(0, t);
                    retCommandElements.Add(new CommandElement(ps.Tokens, type));
                    ps.Tokens = new List<Token>();
                    possibleBeginning = false;
                    continue;
                }
                else
                {
                    // Because the walk runs backwards, a closing bracket opens a nested group.
                    // Names inside the group are kept as argument tokens, not treated as pieces.
                    if (t.Kind == TokenKind.RightParenthesis)
                    {
                        ps.parenLevel++;
                    }
                    else if (t.Kind == TokenKind.RightBracket)
                    {
                        ps.bracketLevel++;
                    }
                    else if (t.Kind == TokenKind.LeftParenthesis)
                    {
                        // An unmatched "(" means the expression started inside an argument list.
                        // For example, "f(obj.a" stops here and completes "obj.a".
                        if (ps.parenLevel == 0)
                        {
                            break;
                        }
                        ps.parenLevel--;
                    }
                    else if (t.Kind == TokenKind.LeftBracket)
                    {
                        if (ps.bracketLevel == 0)
                        {
                            break;
                        }
                        ps.bracketLevel--;
                    }
                    else if (t.Kind == TokenKind.Semicolon) //End of statement. End of command.
                    {
                        // A semicolon inside brackets cancels parsing completely.
                        if (ps.Captured)
                        {
                            return null;
                        }
                        break;
                    }
                    else if (t.Kind == TokenKind.Colon && !ps.Captured)
                    {
                        break;
                    }
                    else if (t.Kind == TokenKind.Equals && !ps.Captured)
                    {
                        break;
                    }

                    // Any other token, such as an argument or an operator, is added at the front
                    // of the pending piece's tokens.
                    possibleBeginning = false;
                    ps.Tokens.Insert(0, t);
                    continue;

                }
            }


            // A group still open at the start of the line means there was an unmatched ")" or "]".
            // For example, "x)" gives null.
            if (ps.Captured)
            {
                return null;
            }
            // Pieces were added from right to left, so they are reversed into source order.
            retCommandElements.Reverse();
            return retCommandElements;

        }



        /// <summary>
        /// Tokens waiting for their name, together with the bracket depth while scanning backwards.
        /// Captured is true inside a bracketed group.
        /// </summary>
        private class ElementParseState
        {
            public List<Token> Tokens = new List<Token>();
            public int parenLevel = 0;
            public int bracketLevel = 0;

            public bool Captured
            {
                get
                {
                    return parenLevel > 0 || bracketLevel > 0;
                }
            }
        }
    }

    /// <summary>
    /// Command Element -- bundling of tokens that help categorize the autocomplete text.
    /// </summary>
    public class CommandElement
    {
        /// <summary>
        /// For a named piece, the name comes first, followed by its call or index tokens. The list
        /// is empty for the piece made by a trailing dot.
        /// </summary>
        public readonly List<Token> Tokens;
        public readonly ElementType Type;

        /// <summary>
        /// A null list is rejected, so Value can read Count without a null check.
        /// </summary>
        public CommandElement(List<Token> tokens, ElementType cmdType)
        {
            if (tokens == null)
            {
                throw new ArgumentException("A command element must have a valid list of tokens");
            }

            this.Tokens = tokens;
            this.Type = cmdType;
        }
        /// <summary>
        /// Value is null only for an empty piece; GetSuggestions reads that as "list all members".
        /// </summary>
        public string Value
        {
            get
            {
                if (Tokens.Count == 0)
                {
                    return null;
                }

                return Tokens[0].Image;
            }
        }
        public enum ElementType
        {
            Property,
            Method,
            Indexer,
            /// <summary>
            /// The kind given to the empty piece after a trailing dot, and to pieces matched
            /// against every member kind.
            /// </summary>
            None
        }
        public override string ToString()
        {
            return "Command Element: " + Type.ToString();
        }

    }

    /// <summary>
    /// Summary of the class. Keeps track of 'globals' lists
    /// </summary>
    public class ClassSummary
    {
        /// <summary>
        /// With the default "" name, VariableName stays null, as for the member-listing summaries
        /// built in GetSuggestions.
        /// </summary>
        internal ClassSummary(Type type, string name = "")
        {
            this.Type = type;
            if (name != "")
            {
                VariableName = name;
            }
        }

        public Type Type { get; private set; }
        public string VariableName { get; private set; }
        /// <summary>
        /// The simple type name is the key into the class documentation dictionary; the value is ""
        /// when there is no type.
        /// </summary>
        public string ClassName
        {
            get
            {
                if (Type == null)
                {
                    return "";
                }
                return Type.Name;
            }
        }

        /// <summary>
        /// Methods come first, then properties. Members marked with MethodHiddenAttribute
        /// (inherited attributes included) are left out. Each overload produces its own entry.
        /// </summary>
        public List<CommandDocumentation> GetAllMemberDocs(AutoFillManager completion)
        {
            List<CommandDocumentation> docs = new List<CommandDocumentation>();
            //Methods
            foreach (MethodInfo method in GetMethods())
            {
                // Static methods are left out even though TryChainClasses can follow them.
                if (!method.IsStatic && method.GetCustomAttributes(typeof(MethodHiddenAttribute), true).Length == 0)
                {
                    // The argument list is never null here, so GenerateDocumentation returns a
                    // MethodDocumentation.
                    List<ParameterInfo> argDocs = new List<ParameterInfo>(method.GetParameters());
                    CommandDocumentation d = completion.GenerateDocumentation(method.Name, CommandDocumentation.CommandType.Method, Type, argDocs);
                    docs.Add(d);
                }
            }

            //Properties
            foreach (PropertyInfo property in GetProperties())
            {
                if(property.GetCustomAttributes(typeof(MethodHiddenAttribute), true).Length == 0)
                {
                    ParameterInfo[] parameters = property.GetIndexParameters();
                    CommandDocumentation d;
                    // Properties that take index parameters are labelled as indexers, so their
                    // label reads "Name[]".
                    if (parameters.Length != 0)
                    {
                        d = completion.GenerateDocumentation(property.Name, CommandDocumentation.CommandType.Indexer, Type, null);
                    }
                    else
                    {
                        d = completion.GenerateDocumentation(property.Name, CommandDocumentation.CommandType.Property, Type, null);
                    }
                    docs.Add(d);
                }
            }
            return docs;
        }

        private List<MethodInfo> GetMethods()
        {
            List<MethodInfo> methods = new List<MethodInfo>();

            // Only types whose namespace contains "JalleRio" show members; any other type gives an
            // empty list.
            if(Type == null || !Type.Namespace.Contains("JalleRio"))
            {
                return methods;
            }

            // Public methods, inherited ones included, are collected before filtering.
            methods.AddRange(Type.GetMethods());
            for (int i = methods.Count - 1; i > -1; i--)
            {
                MethodInfo info = methods[i];
                string name = info.Name;
                // This is a substring test, so a method with "get_" or "set_" anywhere in its name
                // is dropped along with the property accessors.
                if (name.Contains("get_") || name.Contains("set_"))
                {
                    methods.RemoveAt(i);
                }
                // Members inherited from System.Object, and "Item", are removed so that they are
                // not offered as suggestions.
                switch (name)
                {
                    case "GetHashCode":
                    case "GetType":
                    case "Equals":
                    case "ToString":
                    case "Item":
                        methods.RemoveAt(i);
                        break;
                }

            }
            return methods;
        }
        private List<PropertyInfo> GetProperties()
        {
            List<PropertyInfo> properties = new List<PropertyInfo>();

            // Same namespace rule as GetMethods: types outside it have no listed properties.
            if(Type == null || !Type.Namespace.Contains("JalleRio"))
            {
                return properties;
            }

            properties.AddRange(Type.GetProperties());
            for (int i = properties.Count-1; i > -1; i--)
            {
                PropertyInfo info = properties[i];
                string name = info.Name;
                // "Item" is the default C# indexer name, so this removes the usual indexer while
                // keeping other properties.
                if(name == "Item")
                {
                    properties.RemoveAt(i);
                }
            }
            return properties; 
        }
    }

}

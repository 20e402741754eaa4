using Newtonsoft.Json;
using System.Collections.Generic;

namespace JalleRio.Scripting.Design
{


    /// <summary>
    /// Describes If or For Loop actions
    /// </summary>
    public class Conditional : ScriptAction
    {
        /// <summary>
        /// Conditional types
        /// </summary>
        public enum CondType
        {
            /// <summary>
            /// If
            /// </summary>
            If,
            /// <summary>
            /// For
            /// </summary>
            For,
            /// <summary>
            /// Def
            /// </summary>
            Def, 
            /// <summary>
            /// While
            /// </summary>
            While,
            /// <summary>
            /// The type a conditional picked from the action selector (JalleRio.UI) starts with: an if.
            /// The editor and the generator know only the four types above.
            /// </summary>
            Conditional = If
        }

        /// <summary>
        /// Constructor with Conditional type
        /// </summary>
        /// <param name="condtype"></param>
        public Conditional(CondType condtype)
            : base(ActionTypes.Conditional)
        {
            CType = condtype;
            CText = "";
            Actions = new List<ScriptAction>();
        }

        /// <summary>
        /// The conditional type
        /// </summary>
        public CondType CType { get; set; }
        /// <summary>
        /// The conditional statement or loop
        /// </summary>
        public string CText { get; set; }
        /// <summary>
        /// List of actions in the conditional
        /// </summary>
        public List<ScriptAction> Actions { get; set; }

        /// <summary>
        /// Short Description
        /// </summary>
        [JsonIgnore]
        public override string ShortDescription
        {
            get
            {
                return ScriptStr.ConditionalShortDesc;
            }
        }

        /// <summary>
        /// Long Description
        /// </summary>
        [JsonIgnore]
        public override string LongDescription
        {
            get
            {
                return ScriptStr.ConditionalLongDesc;
            }
        }
    }
}

using System;
using System.Collections.Generic;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Holds the algorithm data. It contains a list of stages that contain the actions
    /// </summary>
    public class ScriptDesign
    {
        /// <summary>
        /// Gen1 designs start with one empty stage; Gen2 designs start with a stage holding a
        /// single custom code action.
        /// </summary>
        public enum DesignVersion
        {
            Gen1,
            Gen2,
            /// <summary>
            /// Names used by the dialogs (JalleRio.UI) and DraneRel; own values.
            /// </summary>
            ShowScript
        }

        /// <summary>
        /// If true does not load any actions
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool MetaDataOnly;
        /// <summary>
        /// A new design has no stages, an empty name and Gen1 as its version; callers wanting a
        /// usable design should use DefaultGen1 or DefaultGen2.
        /// </summary>
        public ScriptDesign() 
        {
            Stages = new List<Stage>();
            // Metadata is JsonIgnore, so it is never written with the design and a deserialized
            // design keeps this fresh instance.
            Metadata = new DesignMetadata();
            Name = "";
            // Version is serialized, so it must be set after construction for a design to be read
            // back as Gen2.
            Version = DesignVersion.Gen1;
        }

        /// <summary>
        /// Gets and sets the error for contents of this design or null if none
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Error { get; set; }

        /// <summary>
        /// the contents of this design (a list of stages)
        /// </summary>
        public List<Stage> Stages { get; private set; }

        /// <summary>
        /// Gets and sets the meta data for the design
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public DesignMetadata Metadata { get; set; }

        /// <summary>
        /// Gets and sets the designs version
        /// </summary>
        public DesignVersion Version { get; set; }

        /// <summary>
        /// Gets and sets the name of the design
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Generates a design containing one empty stage
        /// </summary>
        /// <returns></returns>
        public static ScriptDesign DefaultGen1()
        {
            ScriptDesign design = new ScriptDesign();
            design.Stages.Add(new Stage());
            return design;
        }

        /// <summary>
        /// Generates a design containing one stage holding an empty custom code action
        /// </summary>
        /// <returns></returns>
        public static ScriptDesign DefaultGen2()
        {
            // Version must be Gen2 here because the serialized Version is what separates it from a
            // Gen1 design.
            ScriptDesign design = new ScriptDesign();
            design.Version = DesignVersion.Gen2;
            design.Stages.Add(new Stage());
            // Stages[0] exists because it was added on the line above; the order of these two
            // lines matters.
            design.Stages[0].Actions.Add(new CustomCode());
            return design;
        }
    }
}

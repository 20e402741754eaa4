/*
 * Produces the full script text for a design. Gen1 designs are assembled stage by stage from their
 * actions, while any other version is taken as hand-written code stored in the first action of the
 * first stage.
 */
using System;
using System.Linq;
using System.Text;
using JalleRio.Scripting.Design;

namespace JalleRio.Scripting.Generation
{
    public static class ScriptGenerator
    {
        static readonly string newLine = Environment.NewLine;

        public static string Generate(ScriptDesign design)
        {
            string code;
            if (design.Version == ScriptDesign.DesignVersion.Gen1)
            {
                var builder = new StringBuilder();
                foreach (var stage in design.Stages)
                {
                    GenStageCode(builder, stage);
                }

                code = builder.ToString();
            }
            else
            {
                try
                {
                    // This indexing and cast throw when the stages or actions are empty or the
                    // first action is not CustomCode. The catch then returns a script made only of
                    // comments.
                    var custcode = (CustomCode) design.Stages[0].Actions[0];
                    code = custcode.Code;
                }
                catch (Exception ex)
                {
                    // Every stack trace line after the first is prefixed with #, so the error text
                    // is comments rather than code that would fail to run.
                    var stacktrace = ex.StackTrace.Replace("\n", "\r")
                        .Replace("\r\r", "\r").Split(new[] { '\r' })
                        .Aggregate((x, y) => x + "\r#" + y);
                    code = "#Error generating script: " + ex.Message.Replace("\n", "\n#") + "\r\n#" + stacktrace;
                }
            }
            return code;
        }

        private static void GenStageCode(StringBuilder builder, Stage stage)
        {
            builder.Append("#Stage: " + stage.Description + newLine);
            foreach (var action in stage.Actions)
            {
                // A blank line precedes each action's code.
                builder.Append(newLine);
                builder.Append(ActionGenerator.GenActionCode(action));
            }
            builder.Append("#End stage" + newLine);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Commands;
using JalleRio.Scripting.Display;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Stats
{
    /// <summary>The requests and responses between a running script and its display.</summary>
    public class ScriptMessageTests
    {
        /// <summary>
        /// Answers every request as a file dialog; the cast fails on any other request, so only
        /// pickfile is sent to it.
        /// </summary>
        class FileDisplay : IDisplaySync
        {
            public Response RespondToRequest(Request request)
            {
                return new FileDialogResponse(new List<string> { "/data/" + ((FileDlgRequest)request).StartDirectory });
            }
        }

        [Fact]
        public void ScriptFormIsAnsweredByTheHost()
        {
            // Both sides share one request queue and one response queue, as the script engine sets them up.
            var requests = new ConcurrentQueue<Request>();
            var responses = new ConcurrentQueue<Response>();
            // The host reads and writes the same queues as the script's messenger set up below.
            var host = new HostMessenger(new ConcurrentMessenger(requests, responses));
            var seen = new List<Request.RequestType>();
            // Every branch sends exactly one response, since the script call that sent the request
            // waits for its answer.
            host.RequestReceived += request =>
            {
                seen.Add(request.ReqType);
                var form = request as FormRequest;
                var message = request as MessageRequest;
                // A message gets answer 3, which threebutton returns to the script.
                if (form != null)
                {
                    var field = (FieldContainer)form.Descriptor.Tabs[0].Containers[0];
                    field.value = "typed into " + field.name;
                    // Button 2 is what getresult gives the script.
                    form.Descriptor.ButtonClicked = 2;
                    host.Send(new FormResponse(form.Descriptor));
                }
                else if (message != null && message.Message == "stop")
                    host.Send(new TerminateResponse("stopped by host"));
                else
                    host.Send(message != null ? new MessageResponse(3) : (Response)new EmptyResponse());
            };

            var engine = new PyEngine();
            engine.SetConsole(new PyConsole(true));
            var errors = new PyErrorManager();
            string error = null;
            errors.RuntimeError += (line, func, msg, detail) => error = line + ": " + msg;
            engine.SetExceptionHandler(errors);
            engine.SetVariable("disp", new DisplayCmdAsync(new DEState(null), new ScriptMessenger(new ConcurrentMessenger(requests, responses))));
            // Execute returns a task; waiting on it lets the variables be read afterwards.
            engine.Execute("c = disp.newtextbox()\nc.name = 'lot'\ndisp.addcntrl(c)\ndisp.addbtn(2, 'Go')\ndisp.show()\n"
                + "lot = disp.getfieldvalue('lot')\nbtn = disp.getresult()\nans = disp.threebutton('q', 'a', 'b', 'c')\ndisp.closepopup()\n").Wait();
            Assert.Equal("typed into lot", engine.GetVariable("lot"));
            Assert.Equal(2, engine.GetVariable("btn"));
            Assert.Equal(3, engine.GetVariable("ans"));
            Assert.Null(error);

            // A terminate response stops the script at the call that waited for it.
            engine.Execute("disp.message('stop')\nafter = 1\n").Wait();
            Assert.Equal("1: stopped by host", error);
            Assert.Null(engine.GetVariable("after"));
            host.Dispose();
            // Form from show, Message from threebutton, ClosePopup, then Message from the stopped
            // script; the other display calls send no request.
            Assert.Equal(new[] { Request.RequestType.Form, Request.RequestType.Message, Request.RequestType.ClosePopup, Request.RequestType.Message }, seen.ToArray());
        }

        [Fact]
        public void SyncDisplayAnswersRequestsButShowsNoForms()
        {
            var disp = new DisplayCmdSync(new DEState(null), new FileDisplay());
            Assert.Equal("/data/in", disp.pickfile("in"));
            Assert.Throws<NotSupportedException>(() => disp.show());

            // A form travels as JSON with its tabs named "Panes".
            var descriptor = new FormDescriptor { Caption = "c" };
            descriptor.Tabs.Add(new FormPane { Text = "t" });
            descriptor.Tabs[0].Containers.Add(new TextBoxField(true) { name = "n" });
            // Auto writes type names where the runtime type differs from the declared one, so the
            // field comes back as a TextBoxField and the cast below holds.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            string json = JsonConvert.SerializeObject(descriptor, settings);
            Assert.Contains("\"Panes\"", json);
            var back = JsonConvert.DeserializeObject<FormDescriptor>(json, settings);
            Assert.True(((TextBoxField)back.Tabs[0].Containers[0]).multiline);
        }
    }
}

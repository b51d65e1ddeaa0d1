/*
 * Turns text commands read from an experience manager channel into running actions and reports
 * their progress back over the same channel. Start keeps a single persistent instance, registers
 * every concrete non-subaction Action type with the parser and routes Messenger traffic into Send.
 * StartCommunication must run after Start, because it stores the chosen channel on that instance.
 * Each Update first reads every pending line to start or stop actions, then advances the shared
 * static action list, reporting each status change.
 */
using Camelot.Api;
using Camelot.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Camelot.Actions
{
    class ActionManager : MonoBehaviour
    {
        /// <summary>
        /// This is the object that allows the actions to read and
        /// write to the experience manager.
        /// </summary>
        internal Communication Communication;

        /// <summary>
        /// The list of actions which are currently running,
        /// but not completed.
        /// </summary>
        static List<Action> actions = new List<Action>();

        /// <summary>
        /// Gets whether the game has officially started,
        /// toggled by the experience manager.
        /// </summary>
        internal static bool Started
        {
            get;
            private set;
        }

        /// <summary>
        /// Marks the game as not started and stops every running action.
        /// </summary>
        internal static void Stop()
        {
            // Only Running actions are stopped; actions still in Waiting stay in the list and are
            // started on the next Update.
            Started = false;

            for(int i = 0; i < actions.Count; i++)
            {
                if (actions[i].Status == Status.Running)
                {
                    actions[i].Stop();
                }
            }
        }

        /// <summary>
        /// The first instance to run Start; the static helpers below dereference it, so they
        /// require Start to have run.
        /// </summary>
        static ActionManager singleton = null;
        
        private Api.ActionParser parser;
        

        void Start()
        {
            // Because the survivor is kept across scene loads, any later copy of this component
            // destroys its own object and does no registration.
            if (singleton)
            {
                Destroy(gameObject);
                return;
            }

            singleton = this;
            DontDestroyOnLoad(gameObject);

            parser = new Api.ActionParser();
            // load all actions
            foreach (System.Type type in System.Reflection.Assembly.GetAssembly(typeof(Action)).GetTypes())
            {
                // Abstract types cannot be constructed, and subactions are left out, so a command
                // can only name a top-level action.
                if (!type.IsAbstract && type.IsSubclassOf(typeof(Action)) && !type.IsSubclassOf(typeof(Subaction)))
                {
                    parser.Register(type);
                }
            }

            // Messages raised elsewhere through Messenger reach the console, log file and channel
            // via Send.
            Messenger.Listen += Send;

            Log.WriteStartGame();
        }

        void OnDestroy()
        {
            Log.WriteEndGame();

            if (Communication != null)
                Communication.Close();
        }

        /// <summary>
        /// If a channel already exists it is not replaced; the mode and executable arguments are
        /// ignored and a reset is sent instead. Mode names are matched case-insensitively through
        /// ToLower. Failures are passed to ErrorManager rather than thrown to the caller.
        /// </summary>
        internal static void StartCommunication(string XPmode, string XPexe, string XPargs = "", string executionId = "0")
        {
            try
            {
                if(singleton.Communication != null)
                {
                    WriteLine("input Reset");
                }
                else if (XPmode.ToLower() == "external")
                {
                    singleton.Communication = new ExternalCommunication(XPexe, XPargs, executionId);
                }
                else if (XPmode.ToLower() == "builtin")
                {
                    Debug.Log(Directory.GetDirectories("../").Aggregate((a, v) => a + ":" + v));
                    // Type.GetType resolves names from this assembly or core types, and otherwise
                    // needs an assembly-qualified name. The type found must have a constructor
                    // taking one string, which receives an empty string.
                    var type = System.Type.GetType(XPexe);
                    if (type == null) throw new ArgumentException(string.Format("'{0}' experience manager does not exist.", XPexe));
                    if (!type.IsSubclassOf(typeof(Communication))) throw new ArgumentException(string.Format("{0} is not a subclass of Communication.", XPexe));
                    singleton.Communication = Activator.CreateInstance(type, new object[] { "" }) as Communication;
                }
                else if (XPmode.ToLower() == "replay")
                {
                    singleton.Communication = new Api.Replay(XPargs);
                }
                else if (XPmode.ToLower() == "test")
                {
                    singleton.Communication = new Api.Test(XPargs);
                }
                else if (XPmode.ToLower() == "testxp")
                {
                    singleton.Communication = new Api.TestExperienceManager.Main(XPargs);
                }
                else throw new ArgumentException(String.Format("'{0}' is not a valid Experience Manager Mode", XPmode));
            }
            catch (Exception e)
            {
                ErrorManager.Error(e.Message);
            }
        }

        void Update()
        {

            // Nothing is read or advanced until StartCommunication has set a channel.
            if (Communication == null)
                return;

            string input = null;
            // Reads until Read returns null, so every line queued since the last frame is handled
            // in this frame.
            while ((input = Communication.Read()) != null)
            {
                try
                {
                    // Checked before the generic start branch, so any line containing this text
                    // sets Started and is never parsed as an action.
                    if (input.Contains("start Game"))
                    {
                        Log.WriteLine(input);
                        Api.InGameConsole.WriteLine(input);

                        Started = true;
                    }
                    else if (input.StartsWith("stop"))
                    {
                        // For "stop X" this yields "X". If "stop " is absent, IndexOf gives -1, so
                        // the text is taken from index 4, just after "stop".
                        string actionString = input.Substring(input.IndexOf("stop ") + "stop ".Length).Trim();
                        Api.InGameConsole.WriteLine("@exp asked to stop " + actionString);
                        // Actions are matched by ToString, and failed ones are skipped. Waiting
                        // matches are removed before they ever start, while running ones are
                        // stopped and left in the list.
                        List<Action> toStop = actions.Where(z => z.ToString().Equals(actionString) && !(z.Status.Equals(Status.Failed))).ToList();
                        for (int i = 0; i < toStop.Count; i++)
                        {
                            if (toStop[i].Status == Status.Waiting) actions.Remove(toStop[i]);
                            else toStop[i].Stop();
                        }
                    }
                    else if (input.StartsWith("start"))
                    {
                        Actions.Action action = ProcessInput(input);
                        // New actions go to the front while the loop below walks from the back, so
                        // older actions are advanced first. A new action is still started in this
                        // same frame.
                        if (action != null) actions.Insert(0, action);
                        else
                        {
                            // "start X" is reported back as "failed X".
                            string msg = "failed " + input.Replace("start ", "");
                            Api.InGameConsole.WriteLine(msg);
                            WriteLine(msg);
                        }
                    }
                    else
                    {
                        Api.InGameConsole.WriteLine(input);
                    }
                }
                catch(Exception e)
                {
                    // Each exception kind sends the same failed reply, so one bad line does not
                    // end the read loop for the lines queued after it.
                    if (e is Actions.ActionArgumentException)
                    {
                        string msg = "failed " + input.Replace("start ", "");
                        Api.InGameConsole.WriteLine(msg);
                        WriteLine(msg);
                    }
                    else if (e is MissingMethodException)
                    {
                        string msg = "failed " + input.Replace("start ", "");
                        Api.InGameConsole.WriteLine(msg);
                        WriteLine(msg);
                    }
                    else
                    {
                        string msg = "failed " + input.Replace("start ", "");
                        Api.InGameConsole.WriteLine(msg);
                        WriteLine(msg);
                    }
                }
            }

            // Reversed so we can remove running Actions if needed.
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                try
                {
                    Actions.Action action = actions[i];
                    // A waiting action is announced and started, and a finished one is announced
                    // and removed. Walking backwards keeps RemoveAt from shifting entries that are
                    // still to be visited.
                    if (action.Status == Status.Waiting)
                    {
                        WriteLine("started " + action.ToString());
                        action.Start();
                    }
                    else if (action.Status == Status.Succeeded)
                    {
                        WriteLine("succeeded " + action.ToString());
                        actions.RemoveAt(i);
                    }
                    else if (action.Status == Status.Failed)
                    {
                        WriteLine("failed " + action.ToString());
                        actions.RemoveAt(i);
                    }
                    else action.Update();
                }
                catch (Exception e)
                {
                    // The action stays in the list, so it is visited again next frame. The message
                    // is sent without being written to the log file.
                    ActionManager.Send(String.Format("Error in action {0} : {1} with stack {2}", actions[i].Name, e.Message, e.StackTrace), true, false);
                }
            }
        }

        /// <summary>
        /// Uses the channel without a null check, so callers must only use it once a channel
        /// exists.
        /// </summary>
        internal static void WriteLine(string contents)
        {
            // Unity Debug log isn't available when exporting
            Log.WriteLine(contents);
            InGameConsole.WriteLine(contents);
            singleton.Communication.Write(contents);
        }

        /// <summary>
        /// Does nothing when send is false or no channel exists. When it does send, log only
        /// decides whether the file log also gets the message.
        /// </summary>
        private static void Send(string msg, bool send, bool log)
        {
            if (send && singleton.Communication != null)
            {
                //if the action wants us to log the message in our file
                if (log) { Log.WriteLine(msg); }
                //always write the message to the on screen console
                InGameConsole.WriteLine(msg);
                //only write the message to the external communication
                //if it is meant to be sent
                singleton.Communication.Write(msg);
            }
        }

        private Actions.Action ProcessInput(string consoleInput)
        {
            InGameConsole.WriteLine(consoleInput);

            // A version handshake is answered with "Camelot!" and produces no action. Any other
            // line is handed to the parser.
            if (consoleInput.StartsWith("Camelot v0.1"))
            {
                Api.InGameConsole.WriteLine("Camelot!");
                this.Communication.Write("Camelot!");
            }
            else return parser.Parse(consoleInput);
            return null;
        }
        
    }
}

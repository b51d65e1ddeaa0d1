/*
 * Test driver that runs an experience over the console with two threads: one sets up a scene and
 * then keeps issuing random NPC actions, the other reads replies. Create writes start commands for
 * the fixed characters, places and items, then positions everyone and hands input to the player.
 * Run then loops. In each round with nothing outstanding, it draws random basic action signatures,
 * fills in random arguments and records each command in running. Listen removes a command when its
 * success or failure is reported, which frees the next round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Camelot.Actions;
using Console = ConsoleExperienceManager.Console;

namespace Camelot.Api.TestExperienceManager
{
    internal class Main : Communication
    {
        /// <summary>
        /// Signatures drawn per round. Those whose arguments cannot be filled are skipped, so a
        /// round may start fewer actions.
        /// </summary>
        private const int npcActionCount = 4;
        /// <summary>
        /// Fixed cast. Place feeds SetPosition, and the first letter of gender feeds
        /// CreateCharacter.
        /// </summary>
        private List<Character> characters = new List<Character>()
        {
            new Character(){name = "Tom", gender = "male", place = "CastleFront.WestEnd"},
            new Character(){name = "Jane", gender = "female", place = "CastleFront.EastEnd"},
            new Character(){name = "Granny", gender = "female", place = "CastleFront"},
            new Character(){name = "George", gender = "male", place = "CastleFront.Gate"}
        };

        /// <summary>
        /// Empty, so any signature with a furniture argument yields no action.
        /// </summary>
        private List<Entity> furnitures = new List<Entity>()
        {
            
        };

        private List<Entity> items = new List<Entity>()
        {
            new Entity(){name = "Sword"},
            new Entity(){name = "Potion"},
            new Entity(){name = "Gem"},
            new Entity(){name = "Coin"},
            new Entity(){name = "Bread"},
            new Entity(){name = "Chicken"},
            new Entity(){name = "Skull"},
            new Entity(){name = "Sack"},
            new Entity(){name = "Apple"},
            new Entity(){name = "Lock"},
            new Entity(){name = "Hammer"},
        };

        /// <summary>
        /// One place with no transitions, so portals is empty and portal arguments likewise yield
        /// no action.
        /// </summary>
        private List<Place> places = new List<Place>()
        {
            new Place(){name = "CastleFront", transitions = new List<Place.Transition>()}
        };

        /// <summary>
        /// Flattens every place's transitions into entities named after the transition. The list is
        /// rebuilt on each read.
        /// </summary>
        private List<Entity> portals => places.SelectMany(z => z.transitions.Select(x => new Entity(){name = x.name, place = z.name})).ToList();

        private Thread main;
        private Thread read;
        /// <summary>
        /// Seeded from the clock's ticks truncated to int, so runs differ.
        /// </summary>
        private Random random = new Random((int)DateTime.Now.Ticks);

        private List<Signature> actions = new List<Signature>();
        /// <summary>
        /// Shared between the reader thread and the run thread, which change it under its lock;
        /// entries are the action strings exactly as sent.
        /// </summary>
        private List<string> running = new List<string>();

        /// <summary>
        /// Construction starts both threads immediately.
        /// </summary>
        internal Main(string argument) : base(argument)
        {
            Start();
        }

        public void Start()
        {
            main = new Thread(Run);
            main.Start();
            read = new Thread(Listen);
            read.Start();
        }

        private void Listen(object obj)
        {
            while (true)
            {
                // Blocks on each console line and ignores anything that is not a status report.
                switch (Console.ReadLine())
                {
                    case var str
                        when str != null && (str.StartsWith("failed") || str.StartsWith("succeeded")):
                        lock (running)
                        {
                            // The action text follows the first space, e.g. "succeeded Pocket(Tom,
                            // Sword)" gives "Pocket(Tom, Sword)". Only one equal entry is removed
                            // per report.
                            var i = running.IndexOf(str.Substring(str.IndexOf(" ") + 1));
                            if (i >= 0)
                                running.RemoveAt(i);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        private void Run()
        {
            // Collects the Signature attributes of types in the Action assembly, keeping only
            // basic ones. This is the pool that RunNPCActions draws from.
            actions = Assembly.GetAssembly(typeof(Camelot.Actions.Action)).GetTypes().ToList()
                .Select(z => Attribute.GetCustomAttribute(z, typeof(Signature)) as Signature).Where(z => z != null && z.type == Signature.ActionType.basic)
                .ToList();

            Create();
            while (true)
            {
                RunNPCActions();
                RespondToInput();
            }
        }

        private void Create()
        {
            // Union drops duplicate command strings. For example, Tom, male, gives
            // CreateCharacter(Tom, m).
            characters.Select(z => $"CreateCharacter({z.name}, {z.gender[0]})")
                .Union(places.Select(z => $"CreatePlace({z.name}, {z.name})"))
                .Union(items.Select(z => $"CreateItem({z.name}, {z.name})")).ToList()
                .ForEach(z => Console.WriteLine("start " + z));
            Console.WriteLine("start CreateCharacter(Player, f)");
            // Positioning commands follow after a two-second pause.
            Thread.Sleep(2000);
            characters.Select(z => $"SetPosition({z.name}, {z.place})").ToList()
                .ForEach(z => Console.WriteLine("start " + z));
            Console.WriteLine("start SetPosition(Player, " + places[0].name + ")");
            Console.WriteLine("start SetCameraFocus(Player)");
            Console.WriteLine("start EnableInput()");
        }

        private void RunNPCActions()
        {
            // A new round starts only once every command from the previous round has been reported
            // back.
            if (running.Count > 0)
                return;

            var randomBytes = new byte[npcActionCount];
            random.NextBytes(randomBytes);
            // Each random byte becomes a signature index, e.g. byte 200 with 3 signatures gives
            // 200 % 3 = 2. The same signature can be drawn twice.
            var indices = randomBytes.Select(z => z % actions.Count).ToList();
            foreach (var index in indices)
            {
                var action = GenerateFromSignature(actions[index]);
                if (action != null)
                {
                    lock (running)
                        running.Add(action);
                    Console.WriteLine("start " + action);
                }
            }
        }

        private string GenerateFromSignature(Signature signature)
        {
            var action = signature.name + "(";
            for (int arg = 0; arg < signature.args.Count; arg++)
            {
                // One random number per argument, reduced modulo the size of the matching list.
                var rand = random.Next();
                switch (signature.args[arg])
                {
                    case Signature.ArgType.character:
                        Character ch = null;
                        // Redraws while the name already appears in the text built so far, so the
                        // character arguments of one action differ.
                        do
                        {
                            ch = characters.ElementAt(rand % characters.Count);
                            rand = random.Next();
                        } while (action.Contains(ch.name));
                        action += ch.name;
                        break;
                    case Signature.ArgType.item:
                        action += items.ElementAt(rand % items.Count).name;
                        break;
                    case Signature.ArgType.furniture:
                        if (furnitures.Count == 0)
                            return null;
                        action += furnitures.ElementAt(rand % furnitures.Count).name;
                        break;
                    case Signature.ArgType.portal:
                        if (portals.Count == 0)
                            return null;
                        action += portals.ElementAt(rand % portals.Count).name;
                        break;
                    case Signature.ArgType.place:
                        action += places.ElementAt(rand % places.Count).name;
                        break;
                    // Entity arguments add nothing, which leaves an empty slot between separators.
                    case Signature.ArgType.entity:
                        break;
                }

                // Adds a separator after each argument except the last, which closes the call. A
                // signature with no arguments gets no closing parenthesis.
                if (arg < signature.args.Count - 1)
                    action += ", ";
                else
                    action += ")";
            }


            return action;
        }

        private void RespondToInput()
        {
        }

        /// <summary>
        /// Name-only records used to build commands. Place is set only for characters and portals.
        /// </summary>
        private class Entity
        {
            public string name { get; set; }
            public string place { get; set; }
        }

        private class Character : Entity
        {
            public string gender { get; set; }
        }

        private class Place
        {
            public string name { get; set; }
            public List<Transition> transitions { get; set; }

            public class Transition
            {
                public string name { get; set; }
                public string d_portal { get; set; }
                public string d_place { get; set; }
            }
        }
    }
}

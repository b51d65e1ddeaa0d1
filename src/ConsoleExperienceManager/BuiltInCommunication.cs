/*
 * Runs a scripted scene over standard input and output on a background thread. It first prints a
 * fixed batch of setup commands, each as one line beginning "start ". It then reads reply and
 * event lines and answers each recognised one with more "start" lines. Replies take the form
 * "succeeded <command>", and events take the form "input <verb> <target>" or "input arrived Player
 * position <spot>". Many handlers send one command, then read and drop lines until the exact
 * matching reply arrives before sending the next. Static helpers keep a list of key and
 * value-array pairs, test and remove entries in it, and fill indexed placeholders in an action
 * template before sending it; all of this state is static and shared.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Linq;


namespace ConsoleExperienceManager
{
	/// <summary>
	/// Subclass of Communication whose behaviour runs entirely on the thread its constructor
	/// starts; the base constructor is always given null, and every member declared here is static.
	/// </summary>
	internal class BuiltInCommunication : Communication
	{
		/// <summary>
		/// The string argument is discarded: this overload chains to the parameterless constructor,
		/// so it passes null to the base and starts a reader thread exactly like that one.
		/// </summary>
		public BuiltInCommunication(string arg) : this ()
		{

		}
		
		/// <summary>
		/// Each construction starts one more thread running NotMain and overwrites the static
		/// thread field, so only the newest thread stays referenced. All such threads read from and
		/// write to the same console streams.
		/// </summary>
		public BuiltInCommunication() : base (null)
		{
		     	thread = new Thread(NotMain);
		     	// A thread created with new Thread is a foreground thread by default, so while
		     	// Main is still looping it keeps the process from ending.
		     	thread.Start();
		}
		
		/// <summary>
		/// Static, so it is shared by every instance and holds only the thread started most
		/// recently.
		/// </summary>
		static Thread thread;
		
		/// <summary>
		/// Reports whether any entry in varList has the given key and, at position index of its
		/// value array, the given value. Example: with one entry ("at", ["Player", "Tavern"]),
		/// checkVar("at", 1, "Tavern") is true and checkVar("at", 0, "Tavern") is false. An empty
		/// list returns false. A matching key whose array is shorter than index + 1 throws
		/// IndexOutOfRangeException; entries with other keys are rejected before their array is
		/// indexed.
		/// </summary>
		static private bool checkVar(string key, int index, string value)
		{
		    // Entries are scanned in list order, and the method returns at the first hit, so
		    // duplicate entries do not change the answer.
		    foreach (Pair<string, string[]> var in varList)
		    {
			// The && short-circuits, so Second[index] is only read for entries whose key already
			// equals key; string.Equals here is ordinal and case-sensitive.
			if (var.First.Equals(key) && var.Second[index].Equals(value))
			{
			    return true;
			}
		    }
		    return false;
		}
		
		/// <summary>
		/// Removes every entry whose key equals key and whose first values.Length elements equal
		/// values, position by position. Only that prefix is compared, so removeVar("at",
		/// ["Player"]) also removes ("at", ["Player", "Tavern"]), and an empty values array removes
		/// every entry with that key. A stored array shorter than values throws
		/// IndexOutOfRangeException.
		/// </summary>
		static private void removeVar(string key, string[] values)
		{
		    bool allMatch;
		    // An index loop, not foreach, because entries are removed while the list is being
		    // walked, and removing inside a foreach over a List would throw.
		    for(int i = 0; i < varList.Count; i++)
		    {
			if (varList[i].First.Equals(key))
			{
			    // Starts true for each candidate entry, and any differing position clears it. The
			    // inner loop does not stop at the first mismatch, but the outcome is the same.
			    allMatch = true;
			    for (int j = 0; j < values.Length; j++)
			    {
				// String != compares contents, not references, so equal text stored in different
				// string objects still matches.
				if (values[j] != varList[i].Second[j])
				{
				    allMatch = false;
				}
			    }
			    if (allMatch)
			    {
				// RemoveAt shifts the next entry into slot i. Decrementing first lets the loop's
				// i++ revisit that slot, so adjacent matches are all removed. Example: matches at
				// 2 and 3; removing 2 moves the old 3 into slot 2, i goes 2 to 1 and back to 2,
				// and that entry is checked and removed too.
				varList.RemoveAt(i--);
			    }
			}
		    }
		}
	
		/// <summary>
		/// Fills placeholders that name var's key with elements of var's value array, writes the
		/// result as a start command, and optionally blocks. A placeholder is a token like
		/// $item[0]: the text before '[' with every '$' removed must equal var.First, and the
		/// number in brackets selects the element. If the filled text contains "; wait", the
		/// template's last word chooses the behaviour: wait for a started reply, wait for a
		/// succeeded reply, or sleep that many seconds. line is a by-value parameter, so reads
		/// assigned to it never reach the caller.
		/// </summary>
		static private void groundActionWithVariable(Pair<string, string[]> var, string action, string line)
		{
		    int index;
		    // Substitutions go into a copy, groundedAction. The split below still runs over the
		    // untouched action, so token positions always come from the template.
		    string groundedAction = action;
		    // Splitting on space, both parentheses and comma isolates each argument. Example:
		    // "Take($item[0]); wait succeeded" yields Take, $item[0], ;, wait and succeeded, so
		    // ';' stays as its own token and ')' is dropped.
		    foreach (string arg in action.Split(' ', '(', ')', ','))
		    {
			// Tokens without '[' are rejected first, so IndexOf('[') is never -1 when Substring
			// uses it. Placeholders for other keys fail the name test and are left in the text as
			// written.
			if (arg.Contains("[") && arg.Substring(0, arg.IndexOf('[')).Replace("$", "").Equals(var.First))
			{
			    // The index is the text between the first '[' and the first ']'. Example:
			    // "$item[12]" has '[' at 5 and ']' at 8, so Substring(6, 8 - 5 - 1) is "12".
			    // Convert.ToInt32 throws FormatException if that text is not a number, and
			    // var.Second[index] throws when index is past the end of the array.
			    index = Convert.ToInt32(arg.Substring(arg.IndexOf('[') + 1, arg.IndexOf(']') - arg.IndexOf('[') - 1));
			    // Replace changes every occurrence of the token text, so a placeholder used twice
			    // is filled on its first visit and the second visit finds nothing left. Example:
			    // with var ("item", ["Cup1", "Tavern"]), "Take($item[0]); wait succeeded" becomes
			    // "Take(Cup1); wait succeeded".
			    groundedAction = groundedAction.Replace(arg, var.Second[index]);
			}
		    }
		    // The wait clause is recognised only by the exact text "; wait", a semicolon then one
		    // space, checked on the filled string.
		    if (groundedAction.Contains("; wait"))
		    {
			// Sends only the part before ';'.
			Console.WriteLine("start " + groundedAction.Substring(0, groundedAction.IndexOf(';')));
			// The wait kind is the last space-separated word of the unfilled template, such as
			// "succeeded", "started" or a number like "3". A placeholder in that position would
			// not be filled here.
			string wait = action.Split(' ').Last();
			// Any last word other than started or succeeded is parsed as whole seconds and slept,
			// so "; wait 2" sleeps 2000 ms. A word that is not an integer makes Int32.Parse throw
			// FormatException.
			if (wait.Equals("started"))
			{
			    // Reads and drops every line until the awaited reply, so other events that arrive
			    // in the meantime are not acted on. The expected text is the command before ';'
			    // with every apostrophe and semicolon removed. Example: "Say('Hi'); wait started"
			    // is written as "start Say('Hi')" and then awaited as "started Say(Hi)".
			    do
			    {
				line = Console.ReadLine();
			    } while (line != ("started " + groundedAction.Substring(0, groundedAction.IndexOf(';')).Replace("'", "").Replace(";", "")));
			}
			else if (wait.Equals("succeeded"))
			{
			    // Same loop as for started, with the prefix "succeeded " and the same apostrophe
			    // and semicolon stripping of the expected text.
			    do
			    {
				line = Console.ReadLine();
			    } while (line != ("succeeded " + groundedAction.Substring(0, groundedAction.IndexOf(';')).Replace("'", "").Replace(";", "")));
			}
			else
				Thread.Sleep(Int32.Parse(wait) * 1000);
		    }
		    else
		    {
			// Without a wait clause, every "; " is removed and the command is sent at once, with
			// nothing read back. A trailing ';' with no space after it stays, so "Sit($c[0]);"
			// with c = ["AA"] is written as "start Sit(AA);".
			Console.WriteLine("start " + groundedAction.Replace("; ", ""));
		    }
		}
		
		/// <summary>
		/// Thread entry point: new Thread needs a parameterless method, so this adapts Main by
		/// passing null, which Main never reads.
		/// </summary>
		static private void NotMain()
		{
		   Main(null);
		}
		
		/// <summary>
		/// Writes the whole scene setup, then loops, reading lines and dispatching on their exact
		/// text. Every handler compares the whole line with string.Equals, which is ordinal and
		/// case-sensitive. So a verb must be spelled exactly like the first argument of its
		/// EnableIcon call, and a target exactly like the third. A line that matches no branch is
		/// read and dropped; this includes any succeeded reply for a command that was sent without
		/// a wait.
		/// </summary>
		static private void Main(string[] args)
		{
		    // Shared by the outer loop and every inner wait. After a handler finishes, the outer
		    // condition reads a fresh line, so the reply a handler last waited for is never
		    // dispatched itself.
		    string line;
		    
		    bool done = false;
			
			// The first line written, before any command; unlike every line after it, it carries
			// no "start " prefix.
			Console.WriteLine("Camelot v0.1");
			// Every command is written as one line, "start <command>". Lines whose command text
			// begins with // are written like the others; nothing here strips the //.
			Console.WriteLine("start //CreatePlace(CastleBedroom, CastleBedroom);");
			Console.WriteLine("start CreatePlace(Dungeon, Dungeon);");
			Console.WriteLine("start //CreatePlace(DiningRoom, DiningRoom);");
			Console.WriteLine("start CreatePlace(Farm, Farm);");
			Console.WriteLine("start CreatePlace(Tavern, Tavern);");
			Console.WriteLine("start CreatePlace(Library, Library);");
			Console.WriteLine("start //CreatePlace(Port, Port);");
			Console.WriteLine("start CreatePlace(Ruins, Ruins);");
			Console.WriteLine("start //CreatePlace(City, City);");
			Console.WriteLine("start //CreatePlace(ForestPath, ForestPath);");
			Console.WriteLine("start CreatePlace(SpookyPath, SpookyPath);");
			Console.WriteLine("start //CreatePlace(GreatHall, GreatHall);");
			Console.WriteLine("start //CreatePlace(Camp, Camp);");
			Console.WriteLine("start //CreatePlace(Cottage, Cottage);");
			Console.WriteLine("start //CreatePlace(CastleCrossroads, CastleCrossroads);");
			Console.WriteLine("start //CreatePlace(Courtyard, Courtyard);");
			// A bare "start " line carries no command; such lines separate groups of commands in
			// the output.
			Console.WriteLine("start ");
			Console.WriteLine("start ");
			// The "; wait succeeded" suffix is written as part of the text. Main sends the next
			// line immediately and reads nothing here, unlike groundActionWithVariable, which
			// parses that suffix and blocks on it.
			Console.WriteLine("start CreateCharacter(Player, M, 70); wait succeeded");
			Console.WriteLine("start CreateCharacter(AA, M); wait succeeded");
			Console.WriteLine("start CreateCharacter(BB, M); wait succeeded");
			Console.WriteLine("start CreateCharacter(CC, M); wait succeeded");
			// Placement lines follow all four CreateCharacter lines, so in output order every
			// character is created before it is positioned.
			Console.WriteLine("start SetPosition(Player, Tavern);");
			Console.WriteLine("start SetPosition(BB, Tavern.Bar.Behind); wait succeeded");
			Console.WriteLine("start SetPosition(AA, DiningRoom); wait succeeded");
			Console.WriteLine("start SetPosition(CC, CastleBedroom); wait succeeded");
			Console.WriteLine("start ");
			Console.WriteLine("start SetSkinColor(CC, 5);");
			Console.WriteLine("start SetSkinColor(AA, 10);");
			Console.WriteLine("start ");

			
			// These names are the items that later handlers move, such as Bread, Skull and
			// SpellBook. The text is case-sensitive, so any handler that refers to an item must
			// use the same spelling.
			Console.WriteLine("start CreateItem(Apple, Apple);");
			Console.WriteLine("start CreateItem(BagOfCoins, BagOfCoins);");
			Console.WriteLine("start CreateItem(BlueBook, BlueBook);");
			Console.WriteLine("start CreateItem(EvilBook, EvilBook);");
			Console.WriteLine("start CreateItem(GreenBook, GreenBook);");
			Console.WriteLine("start CreateItem(RedBook, RedBook);");
			Console.WriteLine("start CreateItem(SpellBook, SpellBook);");
			Console.WriteLine("start CreateItem(Bottle, Bottle);");
			Console.WriteLine("start CreateItem(Bread, Bread);");
			Console.WriteLine("start CreateItem(ChickenLeg, ChickenLeg);");
			Console.WriteLine("start CreateItem(Compass, Compass);");
			Console.WriteLine("start CreateItem(Cup, Cup);");
			Console.WriteLine("start CreateItem(GoldCup, GoldCup);");
			Console.WriteLine("start CreateItem(Hammer, Hammer);");
			Console.WriteLine("start CreateItem(InkAndQuill, InkAndQuill);");
			Console.WriteLine("start CreateItem(Key, Key);");
			Console.WriteLine("start CreateItem(JewelKey, JewelKey);");
			Console.WriteLine("start CreateItem(Lock, Lock);");
			Console.WriteLine("start CreateItem(MagnifyingGlass, MagnifyingGlass);");
			Console.WriteLine("start CreateItem(Potion, Potion);");
			Console.WriteLine("start CreateItem(OpenScroll, OpenScroll);");
			Console.WriteLine("start CreateItem(Scroll, Scroll);");
			Console.WriteLine("start CreateItem(Torch, Torch);");
			
			// The second argument repeats a kind already created above, so several named items
			// share one kind. For example, Cup1 to Cup4 and Cupd1 to Cupd6 are all created as Cup,
			// and Skull1 to Skull3 as Skull.
			Console.WriteLine("start CreateItem(Cup1, Cup);");
			Console.WriteLine("start CreateItem(Sword, Sword);");
			Console.WriteLine("start CreateItem(Cup2, Cup);");
			Console.WriteLine("start CreateItem(Cup3, Cup);");
			Console.WriteLine("start CreateItem(Cupd1, Cup);");
			Console.WriteLine("start CreateItem(Cupd2, Cup);");
			Console.WriteLine("start CreateItem(Cupd3, Cup);");
			Console.WriteLine("start CreateItem(Cupd4, Cup);");
			Console.WriteLine("start CreateItem(Cupd5, Cup);");
			Console.WriteLine("start CreateItem(Cupd6, Cup);");
			Console.WriteLine("start CreateItem(Cup4, Cup);");
			Console.WriteLine("start CreateItem(Skull, Skull);");
			Console.WriteLine("start CreateItem(Skull1, Skull);");
			Console.WriteLine("start CreateItem(Skull2, Skull);");
			Console.WriteLine("start CreateItem(Skull3, Skull);");
			Console.WriteLine("start ");
			
			// The handlers in the loop match lines of the form "input <first argument> <third
			// argument>". This call's verb and target pair with the "input Drink AA" handler, and
			// the next with "input Drink BB".
			Console.WriteLine("start EnableIcon(Drink, hand, AA, Drink, true);");
			Console.WriteLine("start EnableIcon(Drink, hand, BB, Drink, true);");
			Console.WriteLine("start EnableIcon(Pour, hand, BB, Pour, true);");
			Console.WriteLine("start EnableIcon(Drink, hand, CC, Drink, true);");
			Console.WriteLine("start EnableIcon(Open, hand, CastleCrossroads.Gate, Open, true);");
			
			// Sent after every CreateCharacter line, so Player already exists in output order when
			// the camera is told to focus on it.
			Console.WriteLine("start SetCameraMode(follow);");
			Console.WriteLine("start SetCameraFocus(Player); wait succeeded");
			// The fourth argument is quoted text, written as-is with its quotes. Only the verb and
			// target take part in the matching done by the loop.
			Console.WriteLine("start EnableIcon(Put, hand, CastleBedroom.SmallTable, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, CastleBedroom.Closet, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, CastleBedroom.Chest, 'Put', true);");
			Console.WriteLine("start EnableIcon(Open, open, CastleBedroom.Door, 'Open', true);");
			
			Console.WriteLine("start EnableIcon(Sit, open, CastleBedroom.Chair, 'Open', true);");
			// Seat1 and Seat2 are separate verbs on one target, so each has its own handler: Seat1
			// sits the player on the couch's left side, Seat2 on its right.
			Console.WriteLine("start EnableIcon(Seat1, open, CastleBedroom.Couch, 'Sit');");
			Console.WriteLine("start EnableIcon(Seat2, hand, CastleBedroom.Couch, 'Sit');");
			// Sleepl and Sleepr on one bed map to CastleBedroom.Bed.Left and .Right in their
			// handlers.
			Console.WriteLine("start EnableIcon(Sleepl, hand, CastleBedroom.Bed, 'Sleep left',true);");
			Console.WriteLine("start EnableIcon(Sleepr, hand, CastleBedroom.Bed, 'Sleep right',true);");
			
			// Take icons on Cupd1 to Cupd6. The Drink handlers below move these same cups onto a
			// table before a character takes them.
			Console.WriteLine("start EnableIcon(Take, hand, Cupd1, 'Take');");
			Console.WriteLine("start EnableIcon(Take, hand, Cupd2, 'Take');");
			Console.WriteLine("start EnableIcon(Take, hand, Cupd3, 'Take');");
			Console.WriteLine("start EnableIcon(Take, hand, Cupd4, 'Take');");
			Console.WriteLine("start EnableIcon(Take, hand, Cupd5, 'Take');");
			Console.WriteLine("start EnableIcon(Take, hand, Cupd6, 'Take');");
			
			// Six verbs on one table. Each handler puts Bread on the matching part, for example
			// PutFl on CastleBedroom.Table.FrontLeft and PutR on CastleBedroom.Table.Right.
			Console.WriteLine("start EnableIcon(PutFl, hand, CastleBedroom.Table, 'Put on front left');");
			Console.WriteLine("start EnableIcon(PutFr, hand, CastleBedroom.Table, 'Put on front right');");
			Console.WriteLine("start EnableIcon(PutBl, hand, CastleBedroom.Table, 'Put on back left');");
			Console.WriteLine("start EnableIcon(PutBr, hand, CastleBedroom.Table, 'Put on back right');");
			Console.WriteLine("start EnableIcon(PutL, hand, CastleBedroom.Table, 'Put on left');");
			Console.WriteLine("start EnableIcon(PutR, hand, CastleBedroom.Table, 'Put on right');");

			// These three Take icons drive a chain: taking Cup1 makes BB put Cup2 behind the bar
			// at the centre, and taking Cup2 makes BB put Cup3 at the left.
			Console.WriteLine("start EnableIcon(Take, hand, Cup1, 'Take from right',true);");
			Console.WriteLine("start EnableIcon(Take, hand, Cup2, 'Take from center',true);");
			Console.WriteLine("start EnableIcon(Take, hand, Cup3, 'Take from left',true);");
	
			// Both Light handlers send EnableEffect with campfire on the named fireplace, without
			// waiting.
			Console.WriteLine("start EnableIcon(Light, hand, CastleBedroom.Fireplace, 'Light the fire',true);");
			Console.WriteLine("start EnableIcon(Light, hand, Tavern.Fireplace, 'Light the fire',true);");
			
			Console.WriteLine("start EnableIcon(Open, open, Tavern.Door, 'Open', true);");
			Console.WriteLine("start EnableIcon(Open, open, Tavern.BackDoor, 'Open', true);");
			
			Console.WriteLine("start ");
			
			Console.WriteLine("start EnableIcon(Sit, hand, Tavern.Chair, 'Sit', true);");
			// Cup4 is placed on Tavern.RoundTable a few lines below. Its Take handler takes the
			// cup and then puts it back on that same table.
			Console.WriteLine("start EnableIcon(Take, hand, Cup4, 'Drink', true);");
			Console.WriteLine("start EnableIcon(Pour, hand, B, 'Pour Drink', true);");
			Console.WriteLine("start EnableIcon(Drink, hand, B, 'Sit and drink');");
			Console.WriteLine("start EnableIcon(Drink, hand, C, 'Sit and drink');");
			Console.WriteLine("start EnableIcon(Drink, hand, A, 'Sit and drink');");
			// Put on Tavern.Barrel moves Skull1, and the PutL and PutR handlers for Tavern.Shelf
			// move Skull2 and Skull3.
			Console.WriteLine("start EnableIcon(Put, hand, Tavern.Barrel, 'Put on', true);");
			// Verb case differs by place: the Tavern and DiningRoom shelves use PutL and PutR,
			// while the Dungeon and Cottage pieces use Putl and Putr. Each handler repeats the
			// spelling of its own EnableIcon.
			Console.WriteLine("start EnableIcon(PutL, hand, Tavern.Shelf, 'Put on left', true);");
			Console.WriteLine("start EnableIcon(PutR, hand, Tavern.Shelf, 'Put on right', true);");
			// Written after CreateItem(Cup4, Cup), so in output order the cup exists before it is
			// positioned.
			Console.WriteLine("start SetPosition(Cup4, Tavern.RoundTable);");
			// Both ship handlers disable input, fade out, and then enter Dungeon.Door, with no
			// Exit step.
			Console.WriteLine("start EnableIcon(Open, open, Port.BigShip, 'Sail', true);");
			Console.WriteLine("start EnableIcon(Open, open, Port.SmallShip, 'Sail', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Port.Stall, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Port.Barrel, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Port.Barrel2, 'Put', true);");

			Console.WriteLine("start EnableIcon(Take, hand, Port.Stall2, 'Take', true);");
			Console.WriteLine("start EnableIcon(Open, open, DiningRoom.Door, 'Open',true);");
			Console.WriteLine("start EnableIcon(Open, open, DiningRoom.BackDoor, 'Open',true);");
			Console.WriteLine("start EnableIcon(Put, hand, DiningRoom.Table, 'Put', true);");
			Console.WriteLine("start EnableIcon(PutL, hand, DiningRoom.Shelf, 'Put on left', true);");
			Console.WriteLine("start EnableIcon(PutR, hand, DiningRoom.Shelf, 'Put on right', true);");
			
			Console.WriteLine("start ");

			// On Dungeon.Table, the back and plain-left placements move Skull1 and the front and
			// plain-right ones move Skull2. On Dungeon.Bookshelf, Putl and Putr move Skull3.
			Console.WriteLine("start EnableIcon(Putl, hand, Dungeon.Bookshelf, 'Put on left', true);");
			Console.WriteLine("start EnableIcon(Putr, hand, Dungeon.Bookshelf, 'Put on right');");
			Console.WriteLine("start EnableIcon(PutFl, hand, Dungeon.Table, 'Put on front left', true);");
			Console.WriteLine("start EnableIcon(PutBl, hand, Dungeon.Table, 'Put on back left');");
			Console.WriteLine("start EnableIcon(PutFr, hand, Dungeon.Table, 'Put on front right', true);");
			Console.WriteLine("start EnableIcon(PutBr, hand, Dungeon.Table, 'Put on back right');");
			Console.WriteLine("start EnableIcon(Putl, hand, Dungeon.Table, 'Put on left', true);");
			Console.WriteLine("start EnableIcon(Putr, hand, Dungeon.Table, 'Put on right');");

			// Each Dig handler walks the player to the dirt pile, waits for that walk, and only
			// then sends Pickup of Skull3 from the pile.
			Console.WriteLine("start EnableIcon(Put, hand, Dungeon.RoundTable, 'Put', true);");
			Console.WriteLine("start EnableIcon(Dig, hand, Dungeon.DirtPile, 'Dig', true);");
			Console.WriteLine("start EnableIcon(Sit, hand, Dungeon.Chair, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Open, open, Dungeon.CellDoor, 'Open',true);");
			Console.WriteLine("start EnableIcon(Sleep, hand, Dungeon.Bed, 'Sleep', true);");
			// Open and Close on the same cell door are distinct verbs with distinct handlers,
			// sending OpenFurniture and CloseFurniture without waiting.
			Console.WriteLine("start EnableIcon(Close, open, Dungeon.CellDoor, 'Close');");
			Console.WriteLine("start EnableIcon(Open, open, Dungeon.Door, 'Open', true);");

			Console.WriteLine("start ");
			
			// The Take handler for each well takes Cup3 from it, and Open on a fence sends
			// OpenFurniture for that fence.
			Console.WriteLine("start EnableIcon(Dig, hand, ForestPath.DirtPile, 'Dig', true);");
			Console.WriteLine("start EnableIcon(Take, hand, ForestPath.Well, 'Take', true);");
			Console.WriteLine("start EnableIcon(Open, hand, ForestPath.Fence, 'Open', true);");
			
			Console.WriteLine("start EnableIcon(Dig, hand, SpookyPath.DirtPile, 'Dig', true);");
			Console.WriteLine("start EnableIcon(Take, hand, SpookyPath.Well, 'Take', true);");
			Console.WriteLine("start EnableIcon(Open, hand, SpookyPath.Fence, 'Open', true);");
			
			Console.WriteLine("start ");
			
			// The two ruin dirt piles have their own Dig handlers, and Put on Ruins.Chest opens
			// it, puts Bread inside and closes it.
			Console.WriteLine("start EnableIcon(Dig, hand, Ruins.DirtPileLeft, 'Dig', true);");
			Console.WriteLine("start EnableIcon(Dig, hand, Ruins.DirtPileRight, 'Dig', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Ruins.Chest, 'Put', true);");
			Console.WriteLine("start EnableIcon(Sit, hand, Ruins.Altar, 'Sit', true);");
			
			Console.WriteLine("start ");
			
			// Ride on City.Horse walks the player to the horse, disables input, fades out and
			// enters City.WestEnd.
			Console.WriteLine("start EnableIcon(Ride, hand, City.Horse, 'Ride', true);");
			Console.WriteLine("start EnableIcon(Sitl, hand, City.Bench, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Sitr, hand, City.Bench, 'Sit');");
			Console.WriteLine("start EnableIcon(Open, hand, City.GreenHouseDoor, 'Open', true);");
			Console.WriteLine("start EnableIcon(Open, hand, City.BrownHouseDoor, 'Open', true);");
			Console.WriteLine("start EnableIcon(Open, hand, City.BlueHouseDoor, 'Open', true);");
			Console.WriteLine("start EnableIcon(Open, hand, City.RedHouseDoor, 'Open', true);");
			
			Console.WriteLine("start ");
			
			// Take on Library.Stand is handled by putting the SpellBook on the stand and then
			// showing the Library.SpellBook furniture. Take on Library.SpellBook takes the book
			// and hides that furniture.
			Console.WriteLine("start EnableIcon(Open, hand, Library.Door, 'Open', true);");
			Console.WriteLine("start EnableIcon(Sit, hand, Library.Chair, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Library.Table, 'Put', true);");

			Console.WriteLine("start EnableIcon(Take, hand, Library.AlchemistTable, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Library.Bookcase1, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Library.Bookcase2, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Library.Bookcase3, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Library.Bookcase4, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Library.Bookcase5, 'Take', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Library.Cauldron, 'Put', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Library.SpellBook, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Library.Stand, 'Take', true);");
			
			Console.WriteLine("start ");
			
			// Each throne has a single Sit handler; the Gate, LeftDoor and RightDoor handlers exit
			// and re-enter at the same door.
			Console.WriteLine("start EnableIcon(Sit, hand, GreatHall.Throne, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Sit, hand, GreatHall.LeftThrone, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Sit, hand, GreatHall.RightThrone, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Open, hand, GreatHall.Gate, 'Open', true);");
			Console.WriteLine("start EnableIcon(Open, hand, GreatHall.BasementDoor, 'Open', true);");
			Console.WriteLine("start EnableIcon(Open, hand, GreatHall.LeftDoor, 'Open', true);");
			Console.WriteLine("start EnableIcon(Open, hand, GreatHall.RightDoor, 'Open', true);");
			Console.WriteLine("start EnableIcon(Put, hand, GreatHall.Chest, 'Put', true);");
			
			Console.WriteLine("start ");
			
			// The Courtyard.Gate handler moves the player to DiningRoom.Door, and the Put handlers
			// here move Skull.
			Console.WriteLine("start EnableIcon(Open, hand, Courtyard.Gate, 'Open', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Courtyard.Table, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Courtyard.Stall, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Courtyard.Stall2, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Courtyard.Barrel, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Courtyard.Fountain, 'Put', true);");
			Console.WriteLine("start EnableIcon(Sitl, hand, Courtyard.LeftBench, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Sitr, hand, Courtyard.LeftBench, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Sitl, hand, Courtyard.RightBench, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Sitr, hand, Courtyard.RightBench, 'Sit', true);");
			Console.WriteLine("start EnableIcon(Ride, hand, Courtyard.Horse, 'Ride', true);");
			
			Console.WriteLine("start ");
			
			// Ride on Farm.Horse ends by entering Farm.Exit; Take on the well and the anvil both
			// take Cup3.
			Console.WriteLine("start EnableIcon(Ride, hand, Farm.Horse, 'Ride', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Farm.Well, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Farm.Anvil, 'Take', true);");
			Console.WriteLine("start EnableIcon(Open, hand, Farm.Door, 'Open', true);");
			
			Console.WriteLine("start ");
			
			// Take on Cottage.Chest opens the chest, puts Bread inside and closes it. Take on
			// Cottage.Table puts Cup3 on the table.
			Console.WriteLine("start EnableIcon(Open, hand, Cottage.Door, 'Open', true);");
			Console.WriteLine("start EnableIcon(Sleep, hand, Cottage.Bed, 'Sleep', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Cottage.Fireplace, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Cottage.Chest, 'Take', true);");
			Console.WriteLine("start EnableIcon(Take, hand, Cottage.Table, 'Take', true);");
			Console.WriteLine("start EnableIcon(Putl, hand, Cottage.Shelf, 'Put', true);");
			Console.WriteLine("start EnableIcon(Putr, hand, Cottage.Shelf, 'Put');");
			Console.WriteLine("start EnableIcon(Putl, hand, Cottage.Bookshelf, 'Put', true);");
			Console.WriteLine("start EnableIcon(Putr, hand, Cottage.Bookshelf, 'Put');");
			Console.WriteLine("start EnableIcon(Sit, hand, Cottage.Chair, 'Sit', true);");

			Console.WriteLine("start ");
			
			Console.WriteLine("start EnableIcon(Ride, hand, Camp.Horse, 'Ride', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Camp.Barrel, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Camp.Stall, 'Put', true);");
			// The verb is Put while the label reads 'Take'. Matching uses only the verb, so this
			// pairs with the "input Put Camp.Chest" handler.
			Console.WriteLine("start EnableIcon(Put, hand, Camp.Chest, 'Take', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Camp.Cauldron, 'Put', true);");
			Console.WriteLine("start EnableIcon(Put, hand, Camp.Firepit, 'Put', true);");

			Console.WriteLine("start ");
			
			// Creation, placement and Take icon are written in that order, so Skull5 exists before
			// it is placed on the dungeon table.
			Console.WriteLine("start CreateItem(Skull5, Skull); wait succeeded");
			Console.WriteLine("start SetPosition(Skull5, Dungeon.Table.BackRight);");
			Console.WriteLine("start EnableIcon(Take, hand, Skull5, 'Take', true);");
			
			// FadeIn is written last. Its reply, "succeeded FadeIn()", is the line that starts the
			// opening sequence in the loop below.
			Console.WriteLine("start FadeIn(); wait succeeded");
			
			Console.WriteLine("start ");	
		    
		    // Each pass reads one line before testing it, and a line starting with "error" ends
		    // the loop, the method and so the thread. Lines are matched against the branches below
		    // in order, and the first equal one runs.
		    while(!(line = Console.ReadLine()).StartsWith("error") && !done)
		    {
			// An empty line is skipped; continue goes back to the loop condition, which reads the
			// next line.
			if (line.Equals("")) continue;
			else if (line.Equals("succeeded FadeIn()"))
			{
				// The opening sequence after the first fade-in. Each command is sent, and the next
				// is held back until its exact succeeded reply has been read. Any other line read
				// during these waits is consumed and never dispatched.
				Console.WriteLine("start ");
				// Sent without a trailing ';', and the awaited reply repeats the command text
				// character for character.
				Console.WriteLine("start Pickup(CC, Skull)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Pickup(CC, Skull)");

				Console.WriteLine("start WalkTo(CC, CastleBedroom.Door)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(CC, CastleBedroom.Door)");
				
				// The player's look is changed step by step. The same command text, such as
				// ChangeClothing(Player, Bandit), appears twice, and each wait matches only
				// replies read after its own start line.
				Console.WriteLine("start SetHairStyle(Player, Short)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairStyle(Player, Short)");
				
				Console.WriteLine("start SetHairColor(Player, Blonde)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairColor(Player, Blonde)");
				
				Console.WriteLine("start ChangeClothing(Player, King)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded ChangeClothing(Player, King)");

				Console.WriteLine("start ChangeClothing(Player, Bandit)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded ChangeClothing(Player, Bandit)");
				
				Console.WriteLine("start SetExpression(Player, Happy)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetExpression(Player, Happy)");

				Console.WriteLine("start SetExpression(Player, Scared)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetExpression(Player, Scared)");

				Console.WriteLine("start SetHairStyle(Player, Spiky)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairStyle(Player, Spiky)");

				Console.WriteLine("start SetHairColor(Player, Red)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairColor(Player, Red)");

				Console.WriteLine("start ChangeClothing(Player, Naked)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded ChangeClothing(Player, Naked)");

				Console.WriteLine("start ChangeClothing(Player, Bandit)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded ChangeClothing(Player, Bandit)");
				
				Console.WriteLine("start ");
				
				// AA's hair and clothing are set next, each step awaited like the player's.
				Console.WriteLine("start SetHairStyle(AA, Mage)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairStyle(AA, Mage)");

				Console.WriteLine("start SetHairColor(AA, Blonde)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairColor(AA, Blonde)");
				
				Console.WriteLine("start ChangeClothing(AA, Priest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded ChangeClothing(AA, Priest)");
				
				Console.WriteLine("start ");
				
				// BB's hair and clothing are set the same way, each awaited before the next.
				Console.WriteLine("start SetHairStyle(BB, Short)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairStyle(BB, Short)");

				Console.WriteLine("start SetHairColor(BB, Blonde)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetHairColor(BB, Blonde)");
				
				Console.WriteLine("start ChangeClothing(BB, Bandit)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded ChangeClothing(BB, Bandit)");
				
				Console.WriteLine("start ");
				
				// SetNight and EnableInput go out without waiting, so the events and replies that
				// follow reach the outer loop rather than an inner wait.
				Console.WriteLine("start SetNight()");
				Console.WriteLine("start EnableInput()");

				Console.WriteLine("start //HideFurniture(CastleBedroom.Chair)");
				Console.WriteLine("start //HideFurniture(CastleBedroom.Chair2)");
				Console.WriteLine("start //HideFurniture(CastleBedroom.Couch)");
				Console.WriteLine("start HideFurniture(Tavern.Chair)");
			}
			
			else if (line.Equals("input Put Camp.Chest"))
			{
			    // Opens the chest, puts Bread in it and closes it, waiting on the first two steps.
			    // CloseFurniture is not awaited, so its reply reaches the outer loop, where no
			    // branch matches it and it is dropped.
			    Console.WriteLine("start OpenFurniture(Player, Camp.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded OpenFurniture(Player, Camp.Chest)");
				
				Console.WriteLine("start Put(Player, Bread, Camp.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Put(Player, Bread, Camp.Chest)");

				Console.WriteLine("start CloseFurniture(Player, Camp.Chest)");
			}

			else if (line.Equals("input arrived Player position CastleCrossroads.WestEnd"))
			{
				// A pattern used by many handlers: disable input, exit at one spot, enter at
				// another, and re-enable input. Every step except the final EnableInput is
				// awaited. Here, reaching the crossroads' west end moves the player to its east
				// end.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, CastleCrossroads.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, CastleCrossroads.WestEnd, true)");
				
				Console.WriteLine("start Enter(Player, CastleCrossroads.EastEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, CastleCrossroads.EastEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}
				
			else if (line.Equals("input arrived Player position CastleCrossroads.EastEnd"))
			{
				// The reverse of the previous handler: reaching the east end moves the player back
				// to the west end.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, CastleCrossroads.EastEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, CastleCrossroads.EastEnd, true)");
				
				Console.WriteLine("start Enter(Player, CastleCrossroads.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, CastleCrossroads.WestEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if (line.Equals("input Open CastleCrossroads.Gate"))
			{
				// Exit and Enter here carry false as their last argument rather than true, and the
				// awaited reply text repeats that false exactly.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, CastleCrossroads.Gate, false)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, CastleCrossroads.Gate, false)");
				
				Console.WriteLine("start Enter(Player, City.NorthEnd, false)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.NorthEnd, false)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if (line.Equals("input arrived Player position Camp.Exit"))
			{
				// Reaching Camp.Exit moves the player to CastleBedroom.Door using the same
				// four-step pattern.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");

				Console.WriteLine("start Exit(Player, Camp.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Camp.Exit, true)");
				
				Console.WriteLine("start Enter(Player, CastleBedroom.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, CastleBedroom.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if (line.Equals("input Ride Camp.Horse"))
			{
			    // The walk to the horse is awaited before input is disabled. FadeOut then stands
			    // in place of an Exit before the player enters Camp.Exit.
			    Console.WriteLine("start WalkTo(Player, Camp.Horse)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, Camp.Horse)");
				
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start FadeOut()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded FadeOut()");

				Console.WriteLine("start Enter(Player, Camp.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Camp.Exit, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if (line.Equals("input Put Camp.Barrel"))
			{
				// Single command with no wait; its reply is read later by the outer loop and
				// dropped. The four Camp Put handlers all move Skull3.
				Console.WriteLine("start Put(Player, Skull3, Camp.Barrel)");
			}
			
			else if (line.Equals("input Put Camp.Firepit"))
			{
				Console.WriteLine("start Put(Player, Skull3, Camp.Firepit)");
			}
			
			else if (line.Equals("input Put Camp.Cauldron"))
			{
				Console.WriteLine("start Put(Player, Skull3, Camp.Cauldron)");
			}
			
			else if (line.Equals("input Put Camp.Stall"))
			{
				Console.WriteLine("start Put(Player, Skull3, Camp.Stall)");
			}
			
			else if (line.Equals("input Open Cottage.Door"))
			{
				// Opening the cottage door moves the player to Courtyard.Exit.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Cottage.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Cottage.Door, true)");
				
				Console.WriteLine("start Enter(Player, Courtyard.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Courtyard.Exit, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if (line.Equals("input Open Farm.Door"))
			{
				// Opening the farm door moves the player to ForestPath.WestEnd.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Farm.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Farm.Door, true)");
				
				Console.WriteLine("start Enter(Player, ForestPath.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, ForestPath.WestEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if (line.Equals("input Open Dungeon.Door"))
			{
				// After Exit, the player is moved with SetPosition instead of Enter, and a FadeIn
				// follows before input is re-enabled.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Dungeon.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Dungeon.Door, true)");
				
				Console.WriteLine("start SetPosition(Player, Farm.Exit)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetPosition(Player, Farm.Exit)");

				// This inner wait consumes the "succeeded FadeIn()" reply, so the opening-sequence
				// branch does not run a second time for it.
				Console.WriteLine("start FadeIn()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded FadeIn()");
				
				Console.WriteLine("start EnableInput()");
			}

			else if (line.Equals("input Putl Cottage.Bookshelf"))
			{
				// Putl and Putr map to the .Left and .Right parts of the piece, and all four
				// Cottage shelf handlers move Skull3.
				Console.WriteLine("start Put(Player, Skull3, Cottage.Bookshelf.Left)");
			}
			
			else if (line.Equals("input Putr Cottage.Bookshelf"))
			{
				Console.WriteLine("start Put(Player, Skull3, Cottage.Bookshelf.Right)");
			}
			
			else if (line.Equals("input Putl Cottage.Shelf"))
			{
				Console.WriteLine("start Put(Player, Skull3, Cottage.Shelf.Left)");
			}
			
			else if (line.Equals("input Putr Cottage.Shelf"))
			{
				Console.WriteLine("start Put(Player, Skull3, Cottage.Shelf.Right)");
			}
			
			else if (line.Equals("input Put Dungeon.RoundTable"))
			{
				// Put on the round table moves Skull3, like the two Dungeon.Bookshelf handlers
				// that follow.
				Console.WriteLine("start Put(Player, Skull3, Dungeon.RoundTable)");
			}
			
			else if (line.Equals("input Putl Dungeon.Bookshelf"))
			{
				Console.WriteLine("start Put(Player, Skull3, Dungeon.Bookshelf.Left)");
			}
			
			else if (line.Equals("input Putr Dungeon.Bookshelf"))
			{
				Console.WriteLine("start Put(Player, Skull3, Dungeon.Bookshelf.Right)");
			}
			
			else if (line.Equals("input PutBl Dungeon.Table"))
			{
				// Back-left, back-right and plain-left placements move Skull1, while front-left,
				// front-right and plain-right placements move Skull2.
				Console.WriteLine("start Put(Player, Skull1, Dungeon.Table.BackLeft)");
			}
			
			else if (line.Equals("input PutFl Dungeon.Table"))
			{
				Console.WriteLine("start Put(Player, Skull2, Dungeon.Table.FrontLeft)");
			}
			
			else if (line.Equals("input PutBr Dungeon.Table"))
			{
				Console.WriteLine("start Put(Player, Skull1, Dungeon.Table.BackRight)");
			}
			
			else if (line.Equals("input PutFr Dungeon.Table"))
			{
				Console.WriteLine("start Put(Player, Skull2, Dungeon.Table.FrontRight)");
			}
			
			else if (line.Equals("input Putl Dungeon.Table"))
			{
				Console.WriteLine("start Put(Player, Skull1, Dungeon.Table.Left)");
			}
			
			else if (line.Equals("input Putr Dungeon.Table"))
			{
				Console.WriteLine("start Put(Player, Skull2, Dungeon.Table.Right)");
			}

			else if (line.Equals("input Dig Dungeon.DirtPile"))
			{
				// Pickup is sent only after the walk's succeeded reply, so the player is at the
				// pile before picking up Skull3. The Pickup itself is not awaited.
				Console.WriteLine("start WalkTo(Player, Dungeon.DirtPile)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, Dungeon.DirtPile)");
				
				Console.WriteLine("start Pickup(Player, Skull3, Dungeon.DirtPile)");
			}
			else if (line.Equals("input Dig ForestPath.DirtPile"))
			{
				Console.WriteLine("start WalkTo(Player, ForestPath.DirtPile)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, ForestPath.DirtPile)");
				
				Console.WriteLine("start Pickup(Player, Skull3, ForestPath.DirtPile)");
			}
			else if (line.Equals("input Dig Ruins.DirtPileLeft"))
			{
				Console.WriteLine("start WalkTo(Player, Ruins.DirtPileLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, Ruins.DirtPileLeft)");
				
				Console.WriteLine("start Pickup(Player, Skull3, Ruins.DirtPileLeft)");
			}
			else if (line.Equals("input Dig Ruins.DirtPileRight"))
			{
				Console.WriteLine("start WalkTo(Player, Ruins.DirtPileRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, Ruins.DirtPileRight)");
				
				Console.WriteLine("start Pickup(Player, Skull3, Ruins.DirtPileRight)");
			}
			else if (line.Equals("input Dig SpookyPath.DirtPile"))
			{
				Console.WriteLine("start WalkTo(Player, SpookyPath.DirtPile)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, SpookyPath.DirtPile)");
				
				Console.WriteLine("start Pickup(Player, Skull3, SpookyPath.DirtPile)");
			}
			
			else if (line.Equals("input Sit Cottage.Chair"))
			{
				// Each of these Sit handlers sends one Sit command for the player and returns
				// without waiting.
				Console.WriteLine("start Sit(Player, Cottage.Chair)");
			}
			else if (line.Equals("input Sit Dungeon.Chair"))
			{
				Console.WriteLine("start Sit(Player, Dungeon.Chair)");
			}
			else if (line.Equals("input Sit Ruins.Altar"))
			{
				Console.WriteLine("start Sit(Player, Ruins.Altar)");
			}
			
			else if (line.Equals("input Put Port.Stall"))
			{
				// The Port Put handlers and the Tavern.Barrel handler move Skull1, and Take on
				// Port.Stall2 takes Skull2.
				Console.WriteLine("start Put(Player, Skull1, Port.Stall)");
			}
			else if (line.Equals("input Put Port.Barrel"))
			{
				Console.WriteLine("start Put(Player, Skull1, Port.Barrel)");
			}
			else if (line.Equals("input Put Port.Barrel2"))
			{
				Console.WriteLine("start Put(Player, Skull1, Port.Barrel2)");
			}
			else if (line.Equals("input Put Tavern.Barrel"))
			{
				Console.WriteLine("start Put(Player, Skull1, Tavern.Barrel)");
			}
			else if (line.Equals("input Take Port.Stall2"))
			{
				Console.WriteLine("start Take(Player, Skull2, Port.Stall2)");
			}
			
			else if (line.Equals("input Take Skull5"))
			{
				// Takes Skull5 with no source argument. This is the item placed on
				// Dungeon.Table.BackRight during setup.
				Console.WriteLine("start Take(Player, Skull5)");
			}
			
			else if (line.Equals("input Sit Tavern.Chair"))
			{
				// Sits the player, takes Cup4 and puts it back on Tavern.RoundTable, where setup
				// placed it. Only the final Put goes unawaited.
				Console.WriteLine("start Sit(Player, Tavern.Chair)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(Player, Tavern.Chair)");
				
				Console.WriteLine("start Take(Player, Cup4)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(Player, Cup4)");
				
				Console.WriteLine("start Put(Player, Cup4, Tavern.RoundTable)");
			}
			else if (line.Equals("input Take Cup4"))
			{
				// Same take-and-return of Cup4 as the Tavern.Chair handler, without sitting first.
				Console.WriteLine("start Take(Player, Cup4)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(Player, Cup4)");
				
				Console.WriteLine("start Put(Player, Cup4, Tavern.RoundTable)");
			}
 
			else if (line.Equals("input Light CastleBedroom.Fireplace"))
			{
				// Sent without a wait; the effect name campfire is the same for both fireplaces.
				Console.WriteLine("start EnableEffect(CastleBedroom.Fireplace, campfire)");
			}
			
			else if (line.Equals("input Light Tavern.Fireplace"))
			{
				Console.WriteLine("start EnableEffect(Tavern.Fireplace, campfire)");
			}
			
			else if (line.Equals("succeeded Enter(Player, DiningRoom.Door, true)"))
			{
			    // Triggered by a reply line rather than an input. The Courtyard.Gate handler waits
			    // for this same text itself, so the outer loop sees it only when it arrives
			    // outside such a wait.
			    Console.WriteLine("start EnableInput()");
				Console.WriteLine("start //dining room table");
				Console.WriteLine("start ");
				// Sends the two DiningRoom door icons again, with the same arguments as in setup.
				Console.WriteLine("start EnableIcon(Open, open, DiningRoom.Door, 'Open',true)");
				Console.WriteLine("start EnableIcon(Open, open, DiningRoom.BackDoor, 'Open',true)");
				Console.WriteLine("start ");
			}
			else if (line.Equals("input Drink BB"))
			{
			   	// Hides the four tavern stools and lays out Cupd1 to Cupd4 on the table, each step
			   	// awaited, before BB starts taking them.
			   	Console.WriteLine("start HideFurniture(Tavern.StoolBackLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded HideFurniture(Tavern.StoolBackLeft)");
				
				Console.WriteLine("start HideFurniture(Tavern.StoolBackRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded HideFurniture(Tavern.StoolBackRight)");
				
				Console.WriteLine("start HideFurniture(Tavern.StoolFrontLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded HideFurniture(Tavern.StoolFrontLeft)");
				
				Console.WriteLine("start HideFurniture(Tavern.StoolFrontRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded HideFurniture(Tavern.StoolFrontRight)");
				
			       	Console.WriteLine("start SetPosition(Cupd1, Tavern.Table.FrontLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetPosition(Cupd1, Tavern.Table.FrontLeft)");
				
				Console.WriteLine("start SetPosition(Cupd2, Tavern.Table.FrontRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetPosition(Cupd2, Tavern.Table.FrontRight)");
				
				Console.WriteLine("start SetPosition(Cupd3, Tavern.Table.BackLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetPosition(Cupd3, Tavern.Table.BackLeft)");
				
				Console.WriteLine("start SetPosition(Cupd4, Tavern.Table.BackRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetPosition(Cupd4, Tavern.Table.BackRight)");
				
				Console.WriteLine("start ");
				// These // lines are written like any command and not awaited; only the Take after
				// each one is awaited.
				Console.WriteLine("start //Sit(BB, Tavern.StoolBackLeft)");
				Console.WriteLine("start Take(BB, Cupd3)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(BB, Cupd3)");
				
				Console.WriteLine("start //Sit(BB, Tavern.StoolBackRight)");
				Console.WriteLine("start Take(BB, Cupd4)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(BB, Cupd4)");
				
				// After BB takes the two back cups, Cupd1 and Cupd2 are moved from the front
				// corners to the table's left and right before BB takes them too.
				Console.WriteLine("start SetPosition(Cupd1, Tavern.Table.Left)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetPosition(Cupd1, Tavern.Table.Left)");
				
				Console.WriteLine("start SetPosition(Cupd2, Tavern.Table.Right)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded SetPosition(Cupd2, Tavern.Table.Right)");
				
				Console.WriteLine("start Take(BB, Cupd1)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(BB, Cupd1)");
				
				Console.WriteLine("start Take(BB, Cupd2)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(BB, Cupd2)");

			}

			else if (line.Equals("input Drink CC"))
			{
				// The six SetPosition lines are sent back to back without waiting. Their replies
				// are consumed by the waits below, which look only for the Sit and Take replies.
				Console.WriteLine("start SetPosition(Cupd1, CastleBedroom.Table.FrontLeft)");
				Console.WriteLine("start SetPosition(Cupd2, CastleBedroom.Table.FrontRight) ");
				Console.WriteLine("start SetPosition(Cupd3, CastleBedroom.Table.BackLeft) ");
				Console.WriteLine("start SetPosition(Cupd4, CastleBedroom.Table.BackRight)");
				Console.WriteLine("start SetPosition(Cupd5, CastleBedroom.Table.Left) ");
				Console.WriteLine("start SetPosition(Cupd6, CastleBedroom.Table.Right)");

				// The replies awaited must match the sent text exactly.
				Console.WriteLine("start Sit(CC, CastleBedroom.Chair)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(CC, CastleBedroom.Chair)");
				
				// CC moves seat by seat and takes one cup at each, in a fixed order from Cupd1 to
				// Cupd4.
				Console.WriteLine("start Take(CC, Cupd1)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(CC, Cupd1)");
				
				Console.WriteLine("start Sit(CC, CastleBedroom.Chair2)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(CC, CastleBedroom.Chair2)");
				
				Console.WriteLine("start Take(CC, Cupd2)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(CC, Cupd2)");
				
				Console.WriteLine("start Sit(CC, CastleBedroom.Couch.Right)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(CC, CastleBedroom.Couch.Right)");
				
				Console.WriteLine("start Take(CC, Cupd3)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(CC, Cupd3)");
				
				Console.WriteLine("start Sit(CC, CastleBedroom.Couch.Left)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(CC, CastleBedroom.Couch.Left)");
				
				Console.WriteLine("start Take(CC, Cupd4)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(CC, Cupd4)");

				// Cupd5 and Cupd6 are taken from the last seat, the couch's left side, without
				// another Sit.
				Console.WriteLine("start Take(CC, Cupd5)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(CC, Cupd5)");

				Console.WriteLine("start Take(CC, Cupd6)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(CC, Cupd6)");
			}
			
			
			
			
			else if (line.Equals("input Drink AA"))
			{
				// The same scheme as for CC, on the dining table: six placements sent without
				// waiting, then AA sits in one chair per cup and takes that cup.
				Console.WriteLine("start SetPosition(Cupd1, DiningRoom.DiningTable.FrontLeft)");
				Console.WriteLine("start SetPosition(Cupd2, DiningRoom.DiningTable.FrontRight) ");
				Console.WriteLine("start SetPosition(Cupd3, DiningRoom.DiningTable.BackLeft) ");
				Console.WriteLine("start SetPosition(Cupd4, DiningRoom.DiningTable.BackRight)");
				Console.WriteLine("start SetPosition(Cupd5, DiningRoom.DiningTable.Left) ");
				Console.WriteLine("start SetPosition(Cupd6, DiningRoom.DiningTable.Right)");
			      	// AA goes through the chairs FrontLeft, FrontRight, BackLeft, BackRight, Left
			      	// and Right, matching Cupd1 to Cupd6 in that order.
			      	Console.WriteLine("start Sit(AA, DiningRoom.ChairFrontLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(AA, DiningRoom.ChairFrontLeft)");
				
				Console.WriteLine("start Take(AA, Cupd1)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(AA, Cupd1)");
				
				Console.WriteLine("start Sit(AA, DiningRoom.ChairFrontRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(AA, DiningRoom.ChairFrontRight)");
				
				Console.WriteLine("start Take(AA, Cupd2)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(AA, Cupd2)");
				
				Console.WriteLine("start Sit(AA, DiningRoom.ChairBackLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(AA, DiningRoom.ChairBackLeft)");
				
				Console.WriteLine("start Take(AA, Cupd3)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(AA, Cupd3)");
				
				Console.WriteLine("start Sit(AA, DiningRoom.ChairBackRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(AA, DiningRoom.ChairBackRight)");
				
				Console.WriteLine("start Take(AA, Cupd4)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(AA, Cupd4)");
				
				Console.WriteLine("start Sit(AA, DiningRoom.ChairLeft)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(AA, DiningRoom.ChairLeft)");
				
				Console.WriteLine("start Take(AA, Cupd5)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(AA, Cupd5)");
				
				Console.WriteLine("start Sit(AA, DiningRoom.ChairRight)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Sit(AA, DiningRoom.ChairRight)");
				
				Console.WriteLine("start Take(AA, Cupd6)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(AA, Cupd6)");

			}
			
		 	else if (line.Equals("input arrived Player position Farm.Exit"))
			{
				// Exit and Enter both use the same spot, Farm.Exit.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Farm.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Farm.Exit, true)");
				
				Console.WriteLine("start Enter(Player, Farm.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Farm.Exit, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
		 	else if (line.Equals("input arrived Player position City.WestEnd"))
			{
				// Together the three City handlers cycle the player WestEnd to EastEnd, EastEnd to
				// NorthEnd, and NorthEnd back to WestEnd.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, City.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, City.WestEnd, true)");
				
				Console.WriteLine("start Enter(Player, City.EastEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.EastEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
		 	else if (line.Equals("input arrived Player position City.EastEnd"))
			{
				// Second step of the City cycle: EastEnd to NorthEnd.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, City.EastEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, City.EastEnd, true)");
				
				Console.WriteLine("start Enter(Player, City.NorthEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.NorthEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
		 	else if (line.Equals("input arrived Player position City.NorthEnd"))
			{
				// Last step of the City cycle: NorthEnd back to WestEnd.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, City.NorthEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, City.NorthEnd, true)");
				
				Console.WriteLine("start Enter(Player, City.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.WestEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input arrived Player position Ruins.Exit"))
			{
				// Reaching Ruins.Exit moves the player to SpookyPath.WestEnd.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Ruins.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Ruins.Exit, true)");
				
				Console.WriteLine("start Enter(Player, SpookyPath.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, SpookyPath.WestEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input arrived Player position Port.Exit"))
			{
				// Reaching Port.Exit moves the player to Ruins.Exit.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Port.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Port.Exit, true)");
				
				Console.WriteLine("start Enter(Player, Ruins.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Ruins.Exit, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input arrived Player position ForestPath.WestEnd"))
			{
				// Reaching ForestPath.WestEnd moves the player to the path's east end.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, ForestPath.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, ForestPath.WestEnd, true)");
				
				Console.WriteLine("start Enter(Player, ForestPath.EastEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, ForestPath.EastEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input arrived Player position ForestPath.EastEnd"))
			{
				// Reaching ForestPath.EastEnd moves the player to GreatHall.BasementDoor.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, ForestPath.EastEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, ForestPath.EastEnd, true)");
				
				Console.WriteLine("start Enter(Player, GreatHall.BasementDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, GreatHall.BasementDoor, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input Open GreatHall.BasementDoor"))
			{
				// Opening the basement door moves the player to Library.Door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, GreatHall.BasementDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, GreatHall.BasementDoor, true)");
				
				Console.WriteLine("start Enter(Player, Library.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Library.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input arrived Player position SpookyPath.WestEnd"))
			{
				// Reaching SpookyPath.WestEnd moves the player to Tavern.Door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, SpookyPath.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, SpookyPath.WestEnd, true)");
				
				Console.WriteLine("start Enter(Player, Tavern.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Tavern.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input arrived Player position SpookyPath.EastEnd"))
			{
				// Reaching SpookyPath.EastEnd moves the player back to SpookyPath.WestEnd.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, SpookyPath.EastEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, SpookyPath.EastEnd, true)");
				
				Console.WriteLine("start Enter(Player, SpookyPath.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, SpookyPath.WestEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}

			else if(line.Equals("input Put DiningRoom.Table"))
			{
				// Single unawaited Put. Skull1 goes to the dining table, Skull2 to the left parts
				// of the shelves and Skull3 to the right parts.
				Console.WriteLine("start Put(Player, Skull1, DiningRoom.Table)");
			}
			else if(line.Equals("input PutL Tavern.Shelf"))
			{
				// PutL here is spelled with a capital L, matching the EnableIcon call for
				// Tavern.Shelf.
				Console.WriteLine("start Put(Player, Skull2, Tavern.Shelf.Left)");
			}
			else if(line.Equals("input PutR Tavern.Shelf"))
			{
				Console.WriteLine("start Put(Player, Skull3, Tavern.Shelf.Right)");
			}
			else if(line.Equals("input PutL DiningRoom.Shelf"))
			{
				Console.WriteLine("start Put(Player, Skull2, DiningRoom.Shelf.Left)");
			}
			else if(line.Equals("input PutR DiningRoom.Shelf"))
			{
				Console.WriteLine("start Put(Player, Skull3, DiningRoom.Shelf.Right)");
			}
			else if(line.Equals("input Pour BB"))
			{
				// BB puts Cup1 behind the bar on the right, which starts the serving chain that
				// the three Take handlers below continue.
				Console.WriteLine("start Put(BB, Cup1, Tavern.Bar.BehindRight)");
			}
			else if(line.Equals("input Take Cup1"))
			{
				Console.WriteLine("start Take(Player, Cup1)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(Player, Cup1)");
				
				// Sent only after the player's Take of Cup1 succeeds, so the next cup is served
				// after the previous one is taken.
				Console.WriteLine("start Put(BB, Cup2, Tavern.Bar.BehindCenter)");
			}
			else if(line.Equals("input Take Cup2"))
			{
				Console.WriteLine("start Take(Player, Cup2)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(Player, Cup2)");
				
				// Serves Cup3 at the left after Cup2 has been taken.
				Console.WriteLine("start Put(BB, Cup3, Tavern.Bar.BehindLeft)");
			}
			else if(line.Equals("input Take Cup3"))
			{
				// Cup3 ends the chain, so taking it sends no further Put.
				Console.WriteLine("start Take(Player, Cup3)");
			}
			else if(line.Equals("input Take Farm.Anvil"))
			{
				// Each of these Take handlers takes Cup3 from the named place.
				Console.WriteLine("start Take(Player, Cup3, Farm.Anvil)");
			}
			else if(line.Equals("input Take Farm.Well"))
			{
				Console.WriteLine("start Take(Player, Cup3, Farm.Well)");
			}
			else if(line.Equals("input Take SpookyPath.Well"))
			{
				Console.WriteLine("start Take(Player, Cup3, SpookyPath.Well)");
			}
			else if(line.Equals("input Take ForestPath.Well"))
			{
				Console.WriteLine("start Take(Player, Cup3, ForestPath.Well)");
			}
			else if(line.Equals("input Open DiningRoom.Door"))
			{
				// Opening DiningRoom.Door moves the player to CastleBedroom.Door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, DiningRoom.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, DiningRoom.Door, true)");
				
				Console.WriteLine("start Enter(Player, CastleBedroom.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, CastleBedroom.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			else if(line.Equals("input Open DiningRoom.BackDoor"))
			{
				// Opening the dining room back door moves the player to Dungeon.Door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, DiningRoom.BackDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, DiningRoom.BackDoor, true)");
				
				Console.WriteLine("start Enter(Player, Dungeon.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Dungeon.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			else if(line.Equals("input Open Tavern.BackDoor"))
			{
				// Opening the tavern back door moves the player to DiningRoom.BackDoor.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Tavern.BackDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Tavern.BackDoor, true)");
				
				Console.WriteLine("start Enter(Player, DiningRoom.BackDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, DiningRoom.BackDoor, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			else if(line.Equals("input Open Port.BigShip"))
			{
				// FadeOut stands in place of Exit, and the player enters Dungeon.Door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start FadeOut()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded FadeOut()");
				
				Console.WriteLine("start Enter(Player, Dungeon.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Dungeon.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			else if(line.Equals("input Open Port.SmallShip"))
			{
				// Identical sequence to the big ship: fade out, then enter Dungeon.Door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start FadeOut()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded FadeOut()");
				
				Console.WriteLine("start Enter(Player, Dungeon.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Dungeon.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			else if(line.Equals("input Open Tavern.Door"))
			{
				// Opening the tavern door moves the player to Port.Exit.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Tavern.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Tavern.Door, true)");
				
				Console.WriteLine("start Enter(Player, Port.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Port.Exit, true)");
				
				Console.WriteLine("start EnableInput()");
			}

			else if(line.Equals("input Open CastleBedroom.Door"))
			{
				// Opening the bedroom door moves the player to CastleCrossroads.WestEnd.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, CastleBedroom.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, CastleBedroom.Door, true)");
				
				Console.WriteLine("start Enter(Player, CastleCrossroads.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, CastleCrossroads.WestEnd, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open Dungeon.CellDoor"))
			{
				// The three Open furniture handlers send a single unawaited OpenFurniture for the
				// player.
				Console.WriteLine("start OpenFurniture(Player, Dungeon.CellDoor)");
			}

			else if(line.Equals("input Open ForestPath.Fence"))
			{
				Console.WriteLine("start OpenFurniture(Player, ForestPath.Fence)");
			}

			else if(line.Equals("input Open SpookyPath.Fence"))
			{
				Console.WriteLine("start OpenFurniture(Player, SpookyPath.Fence)");
			}

			else if(line.Equals("input Close Dungeon.CellDoor"))
			{
				// The counterpart of the cell-door Open handler; it sends CloseFurniture.
				Console.WriteLine("start CloseFurniture(Player, Dungeon.CellDoor)");
			}
			
			else if(line.Equals("input Sleep Cottage.Bed"))
			{
				// Single unawaited Sleep for the player on the named bed.
				Console.WriteLine("start Sleep(Player, Cottage.Bed)");
			}
			
			else if(line.Equals("input Sleepl CastleBedroom.Bed"))
			{
				// Sleepl and Sleepr pick the bed's .Left or .Right part.
				Console.WriteLine("start Sleep(Player, CastleBedroom.Bed.Left)");
			}
			else if(line.Equals("input Sleepr CastleBedroom.Bed"))
			{
				Console.WriteLine("start Sleep(Player, CastleBedroom.Bed.Right)");
			}
			
			else if(line.Equals("input Sleep Dungeon.Bed"))
			{
				Console.WriteLine("start Sleep(Player, Dungeon.Bed)");
			}
			
			else if(line.Equals("input Seat1 CastleBedroom.Couch"))
			{
				// Seat1 maps to the couch's left part and Seat2 to its right part.
				Console.WriteLine("start Sit(Player, CastleBedroom.Couch.Left)");
			}
			
			else if(line.Equals("input Seat2 CastleBedroom.Couch"))
			{
				Console.WriteLine("start Sit(Player, CastleBedroom.Couch.Right)");
			}
			else if(line.Equals("input Sit CastleBedroom.Chair"))
			{
				Console.WriteLine("start Sit(Player, CastleBedroom.Chair)");
			}
			
			else if(line.Equals("input PutFl CastleBedroom.Table"))
			{
				// All six CastleBedroom.Table handlers put Bread on the matching part, and none of
				// them waits.
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Table.FrontLeft)");
			}
			else if(line.Equals("input PutBl CastleBedroom.Table"))
			{
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Table.BackLeft)");
			}
			else if(line.Equals("input PutFr CastleBedroom.Table"))
			{
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Table.FrontRight)");
			}
			else if(line.Equals("input PutBr CastleBedroom.Table"))
			{
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Table.BackRight)");
			}
			else if(line.Equals("input PutL CastleBedroom.Table"))
			{
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Table.Left)");
			}
			else if(line.Equals("input PutR CastleBedroom.Table"))
			{
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Table.Right)");
			}
			else if(line.Equals("input Put CastleBedroom.SmallTable"))
			{
				// The small table and the closet also receive Bread.
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.SmallTable)");
			}
			else if(line.Equals("input Put CastleBedroom.Closet"))
			{
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Closet)");
			}
			else if(line.Equals("input Take Cottage.Chest"))
			{
				// Under the verb Take, this runs the open, put and close sequence, putting Bread
				// into the cottage chest.
				Console.WriteLine("start OpenFurniture(Player, Cottage.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded OpenFurniture(Player, Cottage.Chest)");
				
				Console.WriteLine("start Put(Player, Bread, Cottage.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Put(Player, Bread, Cottage.Chest)");

				Console.WriteLine("start CloseFurniture(Player, Cottage.Chest)");
			}
			else if(line.Equals("input Put CastleBedroom.Chest"))
			{
				// Same open, put and close sequence with Bread for the bedroom chest.
				Console.WriteLine("start OpenFurniture(Player, CastleBedroom.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded OpenFurniture(Player, CastleBedroom.Chest)");
				
				Console.WriteLine("start Put(Player, Bread, CastleBedroom.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Put(Player, Bread, CastleBedroom.Chest)");

				Console.WriteLine("start CloseFurniture(Player, CastleBedroom.Chest)");
			}
			else if(line.Equals("input Put Ruins.Chest"))
			{
				// Same open, put and close sequence with Bread for the ruins chest.
				Console.WriteLine("start OpenFurniture(Player, Ruins.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded OpenFurniture(Player, Ruins.Chest)");
				
				Console.WriteLine("start Put(Player, Bread, Ruins.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Put(Player, Bread, Ruins.Chest)");

				Console.WriteLine("start CloseFurniture(Player, Ruins.Chest)");
			}
			
			else if(line.Equals("input Sitl City.Bench"))
			{
				// Sitl and Sitr pick the bench's .Left or .Right part.
				Console.WriteLine("start Sit(Player, City.Bench.Left)");
			}
			else if(line.Equals("input Sitr City.Bench"))
			{
				Console.WriteLine("start Sit(Player, City.Bench.Right)");
			}
			
			else if(line.Equals("input Ride City.Horse"))
			{
				// Same ride scheme as Camp.Horse: walk, disable input, fade out, then enter
				// City.WestEnd.
				Console.WriteLine("start WalkTo(Player, City.Horse)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, City.Horse)");
				
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start FadeOut()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded FadeOut()");

				Console.WriteLine("start Enter(Player, City.WestEnd, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.WestEnd, true)");

				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Ride Farm.Horse"))
			{
				// Ride scheme for the farm horse, ending at Farm.Exit.
				Console.WriteLine("start WalkTo(Player, Farm.Horse)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded WalkTo(Player, Farm.Horse)");
				
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start FadeOut()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded FadeOut()");

				Console.WriteLine("start Enter(Player, Farm.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Farm.Exit, true)");

				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open City.BlueHouseDoor"))
			{
				// The blue, green and brown house doors each exit and re-enter at the same door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, City.BlueHouseDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, City.BlueHouseDoor, true)");
				
				Console.WriteLine("start Enter(Player, City.BlueHouseDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.BlueHouseDoor, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open City.GreenHouseDoor"))
			{
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, City.GreenHouseDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, City.GreenHouseDoor, true)");
				
				Console.WriteLine("start Enter(Player, City.GreenHouseDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.GreenHouseDoor, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open City.BrownHouseDoor"))
			{
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, City.BrownHouseDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, City.BrownHouseDoor, true)");
				
				Console.WriteLine("start Enter(Player, City.BrownHouseDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, City.BrownHouseDoor, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open City.RedHouseDoor"))
			{
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, City.RedHouseDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, City.RedHouseDoor, true)");
				
				// The red house door is the only City door that leads elsewhere, to Cottage.Door.
				Console.WriteLine("start Enter(Player, Cottage.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Cottage.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open Library.Door"))
			{
				// Opening the library door moves the player to Port.Exit.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Library.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Library.Door, true)");
				
				Console.WriteLine("start Enter(Player, Port.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Port.Exit, true)");
				
				Console.WriteLine("start EnableInput()");
			}

			else if(line.Equals("input Sit Library.Chair"))
			{
				Console.WriteLine("start Sit(Player, Library.Chair)");
			}
			
			else if(line.Equals("input Put Cottage.Fireplace"))
			{
				// The Cottage.Fireplace, Library.Table and Library.Cauldron handlers all move the
				// item named Skull.
				Console.WriteLine("start Put(Player, Skull, Cottage.Fireplace)");
			}
			
			else if(line.Equals("input Put Library.Table"))
			{
				Console.WriteLine("start Put(Player, Skull, Library.Table)");
			}
			
			else if(line.Equals("input Take Library.AlchemistTable"))
			{
				// Takes the SpellBook from the alchemist table without waiting.
				Console.WriteLine("start Take(Player, SpellBook, Library.AlchemistTable)");
			}
			
			else if(line.Equals("input Take Library.Stand"))
			{
				// After this Put on the stand succeeds, the Library.SpellBook furniture is shown.
				Console.WriteLine("start Put(Player, SpellBook, Library.Stand)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Put(Player, SpellBook, Library.Stand)");
				
				Console.WriteLine("start ShowFurniture(Library.SpellBook)");
			}
			
			else if(line.Equals("input Take Library.SpellBook"))
			{
				// Hides the Library.SpellBook furniture only after the take succeeds.
				Console.WriteLine("start Take(Player, SpellBook, Library.SpellBook)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Take(Player, SpellBook, Library.SpellBook)");
				
				Console.WriteLine("start HideFurniture(Library.SpellBook)");
			}
			
			else if(line.Equals("input Put Library.SpellBook"))
			{
				// Put back onto Library.SpellBook, then show that furniture again once the Put
				// succeeds.
				Console.WriteLine("start Put(Player, SpellBook, Library.SpellBook)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Put(Player, SpellBook, Library.SpellBook)");
				
				Console.WriteLine("start ShowFurniture(Library.SpellBook)");
			}
			
			else if(line.Equals("input Put Library.Cauldron"))
			{
				Console.WriteLine("start Put(Player, Skull, Library.Cauldron)");
			}
			
			else if(line.Equals("input Take Library.Bookcase1"))
			{
				// Each bookcase handler takes SpellBook from its own bookcase, without waiting.
				Console.WriteLine("start Take(Player, SpellBook, Library.Bookcase1)");
			}
			
			else if(line.Equals("input Take Library.Bookcase2"))
			{
				Console.WriteLine("start Take(Player, SpellBook, Library.Bookcase2)");
			}
			
			else if(line.Equals("input Take Library.Bookcase3"))
			{
				Console.WriteLine("start Take(Player, SpellBook, Library.Bookcase3)");
			}
			
			else if(line.Equals("input Take Library.Bookcase4"))
			{
				Console.WriteLine("start Take(Player, SpellBook, Library.Bookcase4)");
			}
			
			else if(line.Equals("input Take Library.Bookcase5"))
			{
				Console.WriteLine("start Take(Player, SpellBook, Library.Bookcase5)");
			}
			
			else if(line.Equals("input Take Cottage.Table"))
			{
				// Puts Cup3 on the cottage table, matched under the verb Take.
				Console.WriteLine("start Put(Player, Cup3, Cottage.Table)");
			}
			
			else if(line.Equals("input Sit GreatHall.Throne"))
			{
				// Each throne handler sends one unawaited Sit.
				Console.WriteLine("start Sit(Player, GreatHall.Throne)");
			}
			
			else if(line.Equals("input Sit GreatHall.LeftThrone"))
			{
				Console.WriteLine("start Sit(Player, GreatHall.LeftThrone)");
			}
			
			else if(line.Equals("input Sit GreatHall.RightThrone"))
			{
				Console.WriteLine("start Sit(Player, GreatHall.RightThrone)");
			}
			
			else if(line.Equals("input Open GreatHall.Door"))
			{
				// The GreatHall door handlers exit and re-enter at the same door.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, GreatHall.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, GreatHall.Door, true)");
				
				Console.WriteLine("start Enter(Player, GreatHall.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, GreatHall.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open GreatHall.LeftDoor"))
			{
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, GreatHall.LeftDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, GreatHall.LeftDoor, true)");
				
				Console.WriteLine("start Enter(Player, GreatHall.LeftDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, GreatHall.LeftDoor, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open GreatHall.RightDoor"))
			{
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, GreatHall.RightDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, GreatHall.RightDoor, true)");
				
				Console.WriteLine("start Enter(Player, GreatHall.RightDoor, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, GreatHall.RightDoor, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Open GreatHall.Gate"))
			{
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, GreatHall.Gate, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, GreatHall.Gate, true)");
				
				Console.WriteLine("start Enter(Player, GreatHall.Gate, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, GreatHall.Gate, true)");
				
				Console.WriteLine("start EnableInput()");
			}

			else if(line.Equals("input Put GreatHall.Chest"))
			{
				// Same open, put and close sequence with Bread for the great hall chest.
				Console.WriteLine("start OpenFurniture(Player, GreatHall.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded OpenFurniture(Player, GreatHall.Chest)");
				
				Console.WriteLine("start Put(Player, Bread, GreatHall.Chest)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Put(Player, Bread, GreatHall.Chest)");

				Console.WriteLine("start CloseFurniture(Player, GreatHall.Chest)");
			}
			
			else if(line.Equals("input arrived Player position Courtyard.Exit"))
			{
				// Exit and Enter both use Courtyard.Exit.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Courtyard.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Courtyard.Exit, true)");
				
				Console.WriteLine("start Enter(Player, Courtyard.Exit, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, Courtyard.Exit, true)");
				
				Console.WriteLine("start EnableInput()");
			}

		 	else if (line.Equals("input Open Courtyard.Gate"))
			{
				// The awaited reply "succeeded Enter(Player, DiningRoom.Door, true)" is consumed
				// here, so the outer branch keyed on that same text does not run for it.
				Console.WriteLine("start DisableInput()");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded DisableInput()");
				
				Console.WriteLine("start Exit(Player, Courtyard.Gate, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Exit(Player, Courtyard.Gate, true)");
				
				Console.WriteLine("start Enter(Player, DiningRoom.Door, true)");
				do
				{
				    line = Console.ReadLine();
				} while (line != "succeeded Enter(Player, DiningRoom.Door, true)");
				
				Console.WriteLine("start EnableInput()");
			}
			
			else if(line.Equals("input Sitl Courtyard.LeftBench"))
			{
				// Sitl and Sitr pick the .Left or .Right part of either bench.
				Console.WriteLine("start Sit(Player, Courtyard.LeftBench.Left)");
			}
			
			else if(line.Equals("input Sitr Courtyard.LeftBench"))
			{
				Console.WriteLine("start Sit(Player, Courtyard.LeftBench.Right)");
			}
			
			else if(line.Equals("input Sitl Courtyard.RightBench"))
			{
				Console.WriteLine("start Sit(Player, Courtyard.RightBench.Left)");
			}
			
			else if(line.Equals("input Sitr Courtyard.RightBench"))
			{
				Console.WriteLine("start Sit(Player, Courtyard.RightBench.Right)");
			}
			
			else if(line.Equals("input Put Courtyard.Fountain"))
			{
				// Each of these Courtyard Put handlers moves Skull without waiting.
				Console.WriteLine("start Put(Player, Skull, Courtyard.Fountain)");
			}
			
			else if(line.Equals("input Put Courtyard.Barrel"))
			{
				Console.WriteLine("start Put(Player, Skull, Courtyard.Barrel)");
			}
			
			else if(line.Equals("input Put Courtyard.Stall"))
			{
				Console.WriteLine("start Put(Player, Skull, Courtyard.Stall)");
			}
			
			else if(line.Equals("input Put Courtyard.Stall2"))
			{
				Console.WriteLine("start Put(Player, Skull, Courtyard.Stall2)");
			}
			
			else if(line.Equals("input Put Courtyard.Table"))
			{
				Console.WriteLine("start Put(Player, Skull, Courtyard.Table)");
			}
		    }
		    
		    
		}
		
		/// <summary>
		/// The one list read by checkVar and changed by removeVar. Each entry pairs a key string,
		/// First, with an array of values, Second. Entries keep insertion order and duplicate keys
		/// are allowed; both helpers scan every entry.
		/// </summary>
		static System.Collections.Generic.List<Pair<string, string[]>> varList = new System.Collections.Generic.List<Pair<string, string[]>>();
	}
}

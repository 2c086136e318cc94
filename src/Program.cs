/*
 * Keeps three title-to-number lists for a console menu: titles being watched with episodes
 * watched, completed titles with a score, and planned titles with a priority. Each list is a
 * SortedList loaded from its own JSON file in the working directory when the class is first used,
 * and written back only when the user picks option 0. Main loops over the menu and hands each
 * choice to a method that first asks which list to use. Adding, editing, deleting and viewing all
 * work on the same three static lists, and every numeric answer comes through getNum.
 */
using System;
using System.IO;
using System.Collections;
using Newtonsoft.Json;

namespace AnimeList
{
    class Program
    {
        /// <summary>
        /// Static initializers run in textual order, so LoadFirst on the watching file runs before
        /// the other two loads. Its first-run notice depends only on whether watchingList.json
        /// exists, even when the other two files are present.
        /// </summary>
        static SortedList aniLiWatching = LoadFirst("watchingList.json");
        /// <summary>
        /// Load returns an empty list when the file is missing, so a missing completed or ptw file
        /// just starts that list empty.
        /// </summary>
        static SortedList aniLiCompleted = Load("completedList.json");
        static SortedList aniLiptw = Load("ptwList.json");
        // An explicit static constructor drops beforefieldinit, so the initializers above run before Main.
        static Program() { }
        
        /// <summary>
        /// Runs the menu until option 0 is chosen; any number outside 0 to 5 prints an error and
        /// the menu is shown again.
        /// </summary>
        static void Main(string[] args)
        {
            while (true)
            {
                Console.WriteLine("(0) Save and exit");
                Console.WriteLine("(1) Info");
                Console.WriteLine("(2) View list");
                Console.WriteLine("(3) Add anime");
                Console.WriteLine("(4) Edit");
                Console.WriteLine("(5) Delete");

                // getNum keeps asking until the input parses, so userINP is an int here; typing
                // "two" re-prompts instead of reaching the final else branch.
                int userINP = getNum("Select an option: ");

                // Saving happens only here, just before the loop breaks, so leaving the program
                // any other way discards every change made in this run. The three files are
                // written one after another, so if a later write throws, the earlier files are
                // already written.
                if (userINP == 0)
                {
                    Save(aniLiWatching, "watchingList.json");
                    Save(aniLiCompleted, "completedList.json");
                    Save(aniLiptw, "ptwList.json");
                    PrintColor("Saved", ConsoleColor.Green);
                    break;
                }
                else if (userINP == 1)
                {
                    ProgramInfo();
                }
                else if (userINP == 2)
                {
                    ViewList();
                }
                else if (userINP == 3)
                {
                    AddAnime();
                }
                else if (userINP == 4)
                {
                    EditList();
                }
                else if (userINP == 5)
                {
                    Delete();
                }
                else
                {
                    PrintColor($"{userINP} is not a valid option", ConsoleColor.Red);
                }
            }
        }

        /// <summary>
        /// Adds a new title to the chosen list together with the number that list stores. Titles
        /// are compared by the SortedList's default comparer, which is case-sensitive, so "Naruto"
        /// and "naruto" become two separate entries.
        /// </summary>
        private static void AddAnime()
        {
            Console.WriteLine("");
            Console.Write("Which list do you want to add an anime to? (Watching/Completed/ptw): ");

            string userINP = Console.ReadLine();

            // Each list choice accepts the full name or its first letter, ignoring case, so "W",
            // "watching" and "WATCHING" all pick the watching list; any other answer falls through
            // to the final else.
            if (userINP.Equals("watching", StringComparison.OrdinalIgnoreCase) || userINP.Equals("w", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiWatching);

                if (!inList)
                {
                    int episodesWatched = getNum("Episodes watched: ");
                    // SortedList.Add throws on a key that is already present; the InList check
                    // above keeps this line from being reached for an existing title.
                    aniLiWatching.Add(userTitle, episodesWatched);
                    PrintColor($"{userTitle} added to watching list", ConsoleColor.Green); Console.WriteLine();
                }
                else
                {
                    PrintColor($"{userTitle} is already on your watching list.", ConsoleColor.Red);
                    Console.WriteLine();
                }
            }
            else if (userINP.Equals("completed", StringComparison.OrdinalIgnoreCase) || userINP.Equals("c", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiCompleted);

                if (!inList)
                {
                    // Completed entries store a score where watching entries store episodes; the
                    // list holds whatever int getNum returns.
                    int score = getNum("Score: ");
                    aniLiCompleted.Add(userTitle, score);
                    PrintColor($"{userTitle} added to completed list", ConsoleColor.Green); Console.WriteLine();
                }
                else
                {
                    PrintColor($"{userTitle} is already on completed list.", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else if (userINP.Equals("ptw", StringComparison.OrdinalIgnoreCase) || userINP.Equals("p", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiptw);

                if (!inList)
                {
                    int priority = getNum("Priority (1 - 5): ");
                    aniLiptw.Add(userTitle, priority);
                    PrintColor($"{userTitle} added to ptw list", ConsoleColor.Green); Console.WriteLine();
                }
                else
                {
                    PrintColor($"{userTitle} is already on ptw list.", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else
            {
                PrintColor($"{userINP} is not a valid option", ConsoleColor.Red); Console.WriteLine();
            }
        }

        /// <summary>
        /// Replaces the stored number for a title that is already in the chosen list. The indexer
        /// assignment would also add a missing title, so the InList check is what limits this
        /// method to existing entries.
        /// </summary>
        private static void EditList()
        {
            Console.WriteLine();
            Console.WriteLine("From what list do you want to delete an element (Watching/Completed/ptw)? ");

            string userINP = Console.ReadLine();
            if (userINP.Equals("watching", StringComparison.OrdinalIgnoreCase) || userINP.Equals("w", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiWatching);

                if (inList)
                {
                    int userEpisode = getNum("Current episode: ");
                    aniLiWatching[userTitle] = userEpisode;
                    PrintColor($"Now the current episode for {userTitle} is {userEpisode}", ConsoleColor.Green); Console.WriteLine();
                }
                else
                {
                    PrintColor($"{userTitle} is not in your watching list", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else if (userINP.Equals("completed", StringComparison.OrdinalIgnoreCase) || userINP.Equals("c", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiCompleted);

                if (inList)
                {
                    int userScore = getNum("New score: ");
                    aniLiCompleted[userTitle] = userScore;
                    PrintColor($"Now the score for {userTitle} is {userScore}", ConsoleColor.Green); Console.WriteLine();
                }
                else
                {
                    PrintColor($"{userTitle} is not in your completed list", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else if (userINP.Equals("ptw", StringComparison.OrdinalIgnoreCase) || userINP.Equals("p", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiptw);

                if (inList)
                {
                    int userPriority = getNum("New priority: ");
                    aniLiptw[userTitle] = userPriority;
                    PrintColor($"Now the priority for {userTitle} is {userPriority}", ConsoleColor.Green); Console.WriteLine();
                }
                else
                {
                    PrintColor($"{userTitle} is not in your plan to watch list", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else
            {
                PrintColor($"{userINP} is not a valid option", ConsoleColor.Red); Console.WriteLine();
            }
        }
        
        /// <summary>
        /// Removes a title from the chosen list. Only the watching branch offers to move the title
        /// to completed, and it asks after the removal has already happened, so answering anything
        /// other than y or yes leaves the title in neither list.
        /// </summary>
        private static void Delete()
        {
            Console.WriteLine();
            Console.Write("Form what list do you want to delete an element (Watching/Completed/ptw)? ");

            string userINP = Console.ReadLine();
            if (userINP.Equals("watching", StringComparison.OrdinalIgnoreCase) || userINP.Equals("w", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiWatching);

                if (inList)
                {
                    aniLiWatching.Remove(userTitle);
                    PrintColor($"{userTitle} removed from watching", ConsoleColor.Green);

                    Console.Write("Do you want to add it to completed (y/n)? ");
                    string userConfirm = Console.ReadLine();
                    // Both answers are matched ignoring case; an empty answer counts as no.
                    if (userConfirm.Equals("yes", StringComparison.OrdinalIgnoreCase) || userConfirm.Equals("y", StringComparison.OrdinalIgnoreCase))
                    {
                        int userScore = getNum("Score: ");
                        // The indexer adds the title, or gives it the new score if it is already in completed.
                        aniLiCompleted[userTitle] = userScore;
                        PrintColor($"{userTitle} added to completed", ConsoleColor.Green); Console.WriteLine() ;
                    }
                    else
                    {
                        Console.WriteLine();
                    }
                }
                else
                {
                    PrintColor($"{userTitle} is not in your watching list", ConsoleColor.Red);
                    Console.WriteLine();
                }
            }
            else if (userINP.Equals("completed", StringComparison.OrdinalIgnoreCase) || userINP.Equals("c", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiCompleted);

                if (inList)
                {
                    aniLiCompleted.Remove(userTitle);
                    PrintColor($"{userTitle} removed from completed", ConsoleColor.Green); Console.WriteLine() ;
                }
                else
                {
                    PrintColor($"{userTitle} is not in your completed list", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else if (userINP.Equals("ptw", StringComparison.OrdinalIgnoreCase) || userINP.Equals("p", StringComparison.OrdinalIgnoreCase))
            {
                Console.Write("Title: ");
                string userTitle = Console.ReadLine();
                bool inList = InList(userTitle, aniLiptw);

                if (inList)
                {
                    aniLiptw.Remove(userTitle);
                    PrintColor($"{userTitle} removed from ptw", ConsoleColor.Green); Console.WriteLine();
                }
                else
                {
                    PrintColor($"{userTitle} is not in your ptw list", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else
            {
                PrintColor($"{userINP} is not a valid option", ConsoleColor.Red); Console.WriteLine();
            }
        }

        private static void ProgramInfo()
        {
            Console.WriteLine("");
            Console.WriteLine("- - - - - - - - - -");
            Console.WriteLine("Author: Bramevan");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("bramevan.example");
            Console.WriteLine("- - - - - - - - - -");
            Console.WriteLine("");
        }
        
        /// <summary>
        /// Enumerating a SortedList yields entries in key order, so the numbering follows the
        /// sorted titles, not the order they were added. For example, adding "Naruto" and then
        /// "Bleach" prints "1.- Bleach" before "2.- Naruto". position is a local set to 1 on each
        /// call and only one branch runs, so every listing starts at 1.
        /// </summary>
        private static void ViewList()
        {
            string userINP;
            int position = 1;
            Console.WriteLine();
            Console.Write("Wich list do you want to display? (Watching/Completed/ptw): ");
            userINP = Console.ReadLine();

            Console.WriteLine();

            if (userINP.Equals("watching", StringComparison.OrdinalIgnoreCase) || userINP.Equals("w", StringComparison.OrdinalIgnoreCase))
            {
                // An empty list gets a red message instead of a blank listing.
                if (aniLiWatching.Count > 0)
                {
                    foreach (DictionaryEntry element in aniLiWatching)
                    {
                        Console.WriteLine($"{position}.- {element.Key}: {element.Value}");
                        position++;
                    }
                    Console.WriteLine();
                }
                else
                {
                    PrintColor("Your watching list is empty", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else if (userINP.Equals("completed", StringComparison.OrdinalIgnoreCase) || userINP.Equals("c", StringComparison.OrdinalIgnoreCase))
            {
                if (aniLiCompleted.Count > 0)
                {
                    foreach (DictionaryEntry element in aniLiCompleted)
                    {
                        Console.WriteLine($"{position}.- {element.Key}: {element.Value}");
                        position++;
                    }
                    Console.WriteLine();
                }
                else
                {
                    PrintColor("Your completed list is empty", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else if (userINP.Equals("ptw", StringComparison.OrdinalIgnoreCase) || userINP.Equals("p", StringComparison.OrdinalIgnoreCase))
            {
                if (aniLiptw.Count > 0)
                {
                    foreach (DictionaryEntry element in aniLiptw)
                    {
                        // Only ptw entries label the value as a priority; the other two lists
                        // print the bare number after the title.
                        Console.WriteLine($"{position}.- {element.Key} - Priority: {element.Value}");
                        position++;
                    }
                    Console.WriteLine();
                }
                else
                {
                    PrintColor("Your ptw list is empty", ConsoleColor.Red); Console.WriteLine();
                }
            }
            else
            {
                PrintColor($"{userINP} is not a valid option", ConsoleColor.Red); Console.WriteLine();
            }
        }
        
        /// <summary>
        /// ResetColor restores the console's default colors after the line, so later output is not
        /// tinted. Many callers follow it with Console.WriteLine to leave a blank line.
        /// </summary>
        private static void PrintColor(string msg, ConsoleColor color)
        {
            Console.ForegroundColor = color;
            Console.WriteLine(msg);
            Console.ResetColor();
        }

        /// <summary>
        /// Gives the same result as list.ContainsKey(title), so matching follows the list's key
        /// comparer: exact text, case included.
        /// </summary>
        private static bool InList(string title, SortedList list)
        {
            if (list.ContainsKey(title))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prompts again until int.TryParse succeeds, so it returns only a parsed int. TryParse
        /// accepts a sign and surrounding whitespace: " 12 " gives 12 and "-3" gives -3. "abc", an
        /// empty line and "3000000000", which is above int.MaxValue, all fail, print the message
        /// and ask again.
        /// </summary>
        private static int getNum(string msg)
        {
            while (true)
            {
                Console.Write(msg);
                string userINP = Console.ReadLine();
                int n;
                if (int.TryParse(userINP, out n))
                {
                    return n;
                }
                else
                {
                    Console.WriteLine($"Only numbers allowed, {userINP} isnt a number.");
                }

            }
        }

        /// <summary>
        /// Newtonsoft.Json writes the SortedList as one JSON object mapping each title to its
        /// number, in key order. File.WriteAllText creates the file or replaces its whole content,
        /// and the relative path puts it in the current working directory.
        /// </summary>
        private static void Save(SortedList sortedList, string filePath)
        {
            string json = JsonConvert.SerializeObject(sortedList);
            File.WriteAllText(filePath, json);
        }

        /// <summary>
        /// A missing file gives an empty list; an existing file is parsed back into a SortedList.
        /// Because the values are untyped objects, Newtonsoft.Json reads the numbers back as long,
        /// while numbers entered in this session are int; both print the same way.
        /// </summary>
        private static SortedList Load(string filePath)
        {
            if (File.Exists(filePath))
            {
                string json = File.ReadAllText(filePath);
                return JsonConvert.DeserializeObject<SortedList>(json);
            }
            else { return new SortedList(); }  
        }

        /// <summary>
        /// Works like Load, except that a missing file also prints a first-run notice reminding the
        /// user to save before exiting. It is used only for the watching list, so that one file
        /// decides whether the notice appears.
        /// </summary>
        private static SortedList LoadFirst(string filePath)
        {
            if (File.Exists(filePath))
            {
                string json = File.ReadAllText(filePath);
                return JsonConvert.DeserializeObject<SortedList>(json);
            }
            else
            {
                Console.WriteLine();
                Console.WriteLine("- - - - - - - - - -");
                Console.WriteLine("This is your first time on this app");
                Console.WriteLine("Remember to ALWAYS save before exit");
                Console.WriteLine("- - - - - - - - - -");
                Console.WriteLine();
                return new SortedList();
            }
        }
    }
}

/*
 * End-to-end tests that start the built program as a separate dotnet process, type menu answers on
 * its standard input, and check the printed text and the JSON files it saves. Each test runs in
 * its own new temp folder, so saved lists cannot carry over between tests. The save test is the
 * exception: it runs twice in one folder to check that lists are reloaded. Judging from the
 * assertions, the menu uses 1 for info, 2 for view, 3 for add, 4 for edit, 5 for delete and 0 for
 * save and exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AnimeList.Tests
{
    /// <summary>
    /// Runs AnimeList.dll as its users do: a child process in a fresh folder, answers typed on
    /// standard input, then reads what it printed and the files it wrote.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// CreateTempSubdirectory makes a uniquely named folder under the system temp path with
        /// this prefix; nothing here deletes it afterwards.
        /// </summary>
        private static string NewFolder() => Directory.CreateTempSubdirectory("animelist").FullName;

        /// <summary>
        /// Returns everything the program printed, after checking that it exited on its own with
        /// code 0.
        /// </summary>
        private static string Run(string folder, params string[] answers)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "AnimeList.dll"))
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using var process = Process.Start(start);
            // Reading starts before any input is written, so the child cannot stall on a full
            // output pipe while the test is still writing or waiting.
            var output = process.StandardOutput.ReadToEndAsync();
            // The trailing newline makes the last answer a complete line.
            process.StandardInput.Write(string.Join("\n", answers) + "\n");
            // Closing input means a program that asks for more than it was given sees end of input
            // rather than waiting on the test.
            process.StandardInput.Close();
            // After 30 seconds the process is killed and the test fails, which catches a menu loop
            // that never reaches exit.
            if (!process.WaitForExit(30000))
            {
                process.Kill();
                Assert.Fail("The program did not leave its loop.");
            }
            Assert.Equal(0, process.ExitCode);
            return output.Result;
        }

        [Fact]
        public void AddThenViewEachList()
        {
            // The list names are typed in mixed case ("Watching", "W", "COMPLETED", "Ptw"). A
            // duplicate add gives only the name, because the program moves on after its "already
            // on" message. "x" is an invalid list choice, once when adding and once when viewing.
            string output = Run(NewFolder(),
                "2", "ptw",
                "3", "Watching", "Naruto", "12",
                "3", "w", "Bleach", "5",
                "3", "W", "Naruto",
                "3", "COMPLETED", "One Piece", "9",
                "3", "c", "One Piece",
                "3", "P", "Monster", "4",
                "3", "p", "Monster",
                "3", "x",
                "2", "w", "2", "c", "2", "Ptw", "2", "x",
                "0");

            Assert.Contains("Your ptw list is empty", output);
            Assert.Contains("Naruto is already on your watching list.", output);
            Assert.Contains("One Piece is already on completed list.", output);
            Assert.Contains("Monster is already on ptw list.", output);
            // Bleach is expected before Naruto even though Naruto was added first.
            Assert.Contains("1.- Bleach: 5\n2.- Naruto: 12\n", output);
            Assert.Contains("1.- One Piece: 9\n", output);
            Assert.Contains("1.- Monster - Priority: 4\n", output);
            // Split returns one more piece than there are matches, so two invalid-option messages
            // give three pieces.
            Assert.Equal(2, output.Split("x is not a valid option").Length - 1);
        }

        [Fact]
        public void EditEachList()
        {
            string output = Run(NewFolder(),
                "3", "w", "Naruto", "12", "3", "c", "One Piece", "9", "3", "p", "Monster", "4",
                "4", "w", "Naruto", "13",
                "4", "c", "One Piece", "10",
                "4", "p", "Monster", "1",
                "4", "w", "Bleach",
                "2", "w", "2", "c", "2", "p",
                "0");

            Assert.Contains("Now the current episode for Naruto is 13", output);
            Assert.Contains("Now the score for One Piece is 10", output);
            Assert.Contains("Now the priority for Monster is 1", output);
            Assert.Contains("Bleach is not in your watching list", output);
            Assert.Contains("1.- Naruto: 13\n", output);
            Assert.Contains("1.- One Piece: 10\n", output);
            Assert.Contains("1.- Monster - Priority: 1\n", output);
        }

        [Fact]
        public void DeleteFromEachListAndMoveWatchingToCompleted()
        {
            // Deleting from watching asks y/n: "y" then takes a score and moves the title to
            // completed, while "n" just removes it.
            string output = Run(NewFolder(),
                "3", "w", "Naruto", "12", "3", "w", "Bleach", "5",
                "3", "c", "One Piece", "9", "3", "p", "Monster", "4",
                "5", "w", "Naruto", "y", "8",
                "5", "w", "Bleach", "n",
                "3", "w", "One Piece", "100", "5", "w", "One Piece", "y", "10", "2", "c",
                "5", "c", "One Piece",
                "5", "p", "Monster",
                "5", "p", "Monster",
                "2", "w", "2", "c", "2", "p",
                "0");

            Assert.Contains("Naruto added to completed", output);
            Assert.Contains("Bleach removed from watching", output);
            // One Piece, moved with score 10 while already completed with 9, shows as 10.
            Assert.Contains("1.- Naruto: 8\n2.- One Piece: 10\n", output);
            Assert.Contains("One Piece removed from completed", output);
            Assert.Contains("Monster removed from ptw", output);
            Assert.Contains("Monster is not in your ptw list", output);
            Assert.Contains("Your watching list is empty", output);
            Assert.Contains("1.- Naruto: 8\n", output);
            Assert.DoesNotContain("Bleach:", output);
            Assert.Contains("Your ptw list is empty", output);
        }

        [Fact]
        public void InfoInvalidChoiceAndNonNumber()
        {
            // "abc" is rejected twice, first as a menu choice and then as an episode count, where
            // the prompt repeats until 12 is given.
            string output = Run(NewFolder(), "1", "7", "abc", "3", "w", "Naruto", "abc", "12", "2", "w", "0");

            Assert.Contains("Author: Bramevan\nVersion: 1.0\n", output);
            Assert.Contains("7 is not a valid option", output);
            Assert.Equal(2, output.Split("Only numbers allowed, abc isnt a number.").Length - 1);
            Assert.Contains("1.- Naruto: 12\n", output);
        }

        [Fact]
        public void FirstRunBannerPrintsBeforeMenu()
        {
            string output = Run(NewFolder(), "0");

            int banner = output.IndexOf("This is your first time on this app");
            // The range check fails both when the banner is missing (-1) and when it comes after
            // the menu.
            Assert.InRange(banner, 0, output.IndexOf("(0) Save and exit"));
        }

        [Fact]
        public void SaveWritesJsonAndNextStartLoadsIt()
        {
            string folder = NewFolder();
            Run(folder, "3", "w", "Naruto", "12", "3", "c", "One Piece", "9", "3", "p", "Monster", "4", "0");

            // Each list is saved in the working folder as a JSON object that maps a title to its
            // number.
            Assert.Equal(12, (int)JObject.Parse(File.ReadAllText(Path.Combine(folder, "watchingList.json")))["Naruto"]);
            Assert.Equal(9, (int)JObject.Parse(File.ReadAllText(Path.Combine(folder, "completedList.json")))["One Piece"]);
            Assert.Equal(4, (int)JObject.Parse(File.ReadAllText(Path.Combine(folder, "ptwList.json")))["Monster"]);

            string output = Run(folder, "2", "w", "2", "c", "2", "p", "0");

            // A second start in a folder that already has saved lists must not show the first-run
            // banner.
            Assert.DoesNotContain("This is your first time on this app", output);
            Assert.Contains("1.- Naruto: 12\n", output);
            Assert.Contains("1.- One Piece: 9\n", output);
            Assert.Contains("1.- Monster - Priority: 4\n", output);
        }
    }
}

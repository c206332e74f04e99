/*
 * Drives the mod.io save screen: sign-in by email and security code, then uploading the current
 * database as a mod with a name, summary and logo. The ModIO client used here keeps its security
 * code, user and mods in the folder named by MODIO_FOLDER, which the constructor points at a fresh
 * temp path and Dispose clears and deletes. The tests read the code from security-code.txt there
 * and inspect the files of mod 1, and the round-trip test relaunches the program on the uploaded
 * database.
 */
using System;
using System.IO;
using System.Linq;
using ExtUI;
using Helpers;
using Helpers.Save;
using ModIO;
using Models.Person.Driver;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class ModIOSaveTests : ScreenTests, IDisposable
    {
        /// <summary>
        /// Only the path is chosen here; the folder itself is created by the ModIO code.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>The mod.io stand-in keeps its codes, user and mods in a temporary folder.</summary>
        public ModIOSaveTests() => Environment.SetEnvironmentVariable("MODIO_FOLDER", folder);

        void IDisposable.Dispose()
        {
            // The base Dispose deletes the temp database file before the variable and folder are
            // cleared.
            Dispose();
            Environment.SetEnvironmentVariable("MODIO_FOLDER", null);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private static Memory Database() => File.ReadAllText(Path.Combine(Resources.Root, "Database/default.json")).DeserializeObject<Memory>();

        /// <summary>
        /// Reads the first line of the code file, which exists only after a code has been
        /// requested.
        /// </summary>
        private string Code => File.ReadAllLines(Path.Combine(folder, "security-code.txt"))[0];

        private void SendCode()
        {
            Q<TextField>("text-input").value = "ada@example.com";
            Q<Button>("SendCodeButton").Click();
        }

        private void SubmitCode(string code)
        {
            Q<TextField>("text-input", 1).value = code;
            Q<Button>("SubmitCodeButton").Click();
        }

        private void OpenSignedIn(Memory memory)
        {
            // Signs in straight through ModIOUnityAsync, waiting on each task, so the screen opens
            // already signed in.
            ModIOUnityAsync.RequestAuthenticationEmail("ada@example.com").Wait();
            ModIOUnityAsync.SubmitEmailSecurityCode(Code).Wait();
            Open(memory, "ModIOSave");
        }

        private void Fill(string name, string summary)
        {
            Q<TextField>("text-input", 0).value = name;
            Q<TextField>("text-input", 1).value = summary;
        }

        [Fact]
        public void SignInAsksForTheEmailThenTheCodeSentToItAndOpensTheEditorWithTheUserName()
        {
            Open(Database(), "ModIOSave");
            SendCode();
            // After the code is sent, the submit button is no longer hidden.
            Assert.False(Q<Button>("SubmitCodeButton").ClassListContains("hide__display"));

            SubmitCode(Code);

            // Once signed in, the sign-in form is gone and the signed-in user's name is shown.
            Assert.Empty(root.Query<Button>("SendCodeButton").ToList());
            Assert.Equal("ada", Q<Label>("line-value").text);
        }

        [Fact]
        public void AWrongSecurityCodeIsRefused()
        {
            Open(Database(), "ModIOSave");
            SendCode();

            // Picks a code that always differs from the one sent.
            SubmitCode(Code == "12345" ? "12346" : "12345");

            Assert.Equal(new[] { "The security code is wrong" }, Errors);
            Assert.NotEmpty(root.Query<Button>("SubmitCodeButton").ToList());
            Assert.Empty(root.Query<Label>("line-value").ToList());
        }

        [Fact]
        public void SaveUploadsTheDatabaseAsANewModThatOpensAgainAsItWas()
        {
            OpenSignedIn(Database());
            var preview = new Texture2D(2, 2);
            preview.LoadImage(File.ReadAllBytes(Path.Combine(Resources.Root, "Media/Tracks/ITA.png")));
            // A track image is added so the test can check that resources survive the upload.
            App.runtime.Resources.Tracks.Add(new ImageResource { ExternalId = 1, Texture = new SerializeTexture(preview) });
            // Snapshot of the database before upload, compared after the relaunch.
            string saved = App.memory.SerializeObject();
            Fill("My league", "A league for tests");
            Upload();

            Q<Button>("SaveButton").Click();

            // The first uploaded mod gets id 1.
            string mod = Path.Combine(folder, "mods", "1");
            // profile.txt holds the name, the summary and the sign-in email, one per line.
            Assert.Equal(new[] { "My league", "A league for tests", "ada@example.com" }, File.ReadAllLines(Path.Combine(mod, "profile.txt")));
            Assert.True(File.Exists(Path.Combine(mod, "logo.png")));
            Assert.Equal("The database was uploaded to mod.io as mod 1", root.Query<Label>().ToList().Last().text);
            // The uploaded file's meta marks it as a database.
            Assert.True(File.ReadAllText(Path.Combine(mod, "database.json")).DeserializeObject<SaveFile>().Meta.IsDatabase);

            Program.Launch(Path.Combine(mod, "database.json"));

            // Relaunching from the uploaded file must give the same database and the same track
            // image bytes.
            Assert.Equal(saved, App.memory.SerializeObject());
            Assert.Equal(preview.EncodeToPNG(), App.runtime.Resources.Tracks.Single().Texture.Data);
        }

        [Fact]
        public void CancelClearsTheForm()
        {
            OpenSignedIn(Database());
            Fill("My league", "A league for tests");

            Q<Button>("CancelButton").Click();

            Assert.Equal(new[] { "", "" }, root.Query<TextField>("text-input").ToList().Select(field => field.value));
        }

        [Fact]
        public void EmptyFieldsOrDatabaseErrorsBlockTheUpload()
        {
            Memory memory = Database();
            // A driver born in 2015 fails the database's age check.
            memory.Drivers.Add(new Driver { Id = 1, Name = "Kid", Birthday = new DateTime(2015, 1, 1) });
            OpenSignedIn(memory);

            Q<Button>("SaveButton").Click();
            // Form errors and database errors are all listed together.
            Assert.Equal(new[] { "You need to upload a logo", "The name cannot be empty", "The summary cannot be empty", "Kid must be aged 16 to 99." }, Errors);

            Fill("My league", "A league for tests");
            Upload();
            Q<Button>("SaveButton").Click();
            // Once the form is filled, the database error alone still blocks the upload.
            Assert.Equal(new[] { "Kid must be aged 16 to 99." }, Errors);

            // No upload means the mods folder is never created.
            Assert.False(Directory.Exists(Path.Combine(folder, "mods")));
        }
    }
}

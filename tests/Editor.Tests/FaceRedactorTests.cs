/*
 * Exercises the face redactor by calling its button handlers directly through the scene's Buttons
 * map and reading its id texts, profession text, sprite parts, list count and XML text. Each test
 * gets a fresh scene, so every test starts from the default face with ids "1 1 1 1 1 1 1 1 1 0".
 * The tests cover stepping ids and the matching sprites and colours, adding to and removing from
 * the face list, writing that list to Faces.xml, and resetting every id.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

namespace Editor.Tests
{
    /// <summary>Starts the face redactor's scene as the host's second start does and clicks its buttons.</summary>
    public class FaceRedactorTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so this scene is never shared
        /// between tests.
        /// </summary>
        private readonly FaceRedactorScene scene = new FaceRedactorScene();

        private string Ids => string.Join(" ", scene.TextID.Select(id => id.text));

        private void Click(params string[] buttons)
        {
            // Each name must be a key of Buttons; the handlers run in the order given.
            foreach (var button in buttons) scene.Buttons[button]();
        }

        [Fact]
        public void StepsShowTheFaceOfTheIdsAndAStepWithoutAFaceIsUndone()
        {
            Assert.Equal(("1 1 1 1 1 1 1 1 1 0", "Driver"), (Ids, scene.ProfText.text));
            Assert.Equal(new[] { "Body-1", "Cheeks_1", "Eyes_1", "Hairstyle_1", "Nose_1" }, scene.Parts.Take(5).Select(part => part.sprite.name));
            // With its id at 0, the sixth part is hidden.
            Assert.False(scene.Parts[5].gameObject.activeSelf);

            // After this sequence the sixth part gets a sprite and the ids change as asserted
            // next.
            Click("ProfessionUp", "RaceUp", "RaceUp", "ColorUp", "ColorUp", "BarberStyleUp", "GenderDown");

            Assert.Equal(("1 2 2 1 1 1 1 1 2 1", "Designer"), (Ids, scene.ProfText.text));
            Assert.Equal("Style_1", scene.Parts[5].sprite.name);
            // The hairstyle part and the style part both take the colour set by the two ColorUp
            // steps.
            Assert.Equal(("6B4423", "6B4423"), (ColorUtility.ToHtmlStringRGB(scene.Parts[3].color), ColorUtility.ToHtmlStringRGB(scene.Parts[5].color)));
            // XmlText mirrors the current face as XML.
            Assert.Contains("<Race>2</Race>", scene.XmlText.text);
        }

        [Fact]
        public void AddAndRemoveChangeTheListCount()
        {
            Click("AddButton", "GenderUp", "AddButton");
            Assert.Equal("2", scene.ListCount.text);

            // Three removes on a list of two stop the count at 0.
            Click("RemoveButton", "RemoveButton", "RemoveButton");
            Assert.Equal("0", scene.ListCount.text);
        }

        [Fact]
        public void WriteSavesTheListToFacesXmlInTheWorkingDirectory()
        {
            // Write saves into the working directory, so the test moves it to a new temp folder
            // and puts it back in finally, even if a click throws.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string working = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                Click("AddButton", "GenderUp", "AddButton", "WriteButton");
            }
            finally
            {
                Environment.CurrentDirectory = working;
            }

            var faces = XDocument.Load(Path.Combine(folder, "Faces.xml")).Root.Elements("Face");
            // The two faces keep their order, with Gender 1 and then 2.
            Assert.Equal(new[] { "1", "2" }, faces.Select(face => face.Element("Gender").Value));
            // Writing also empties the list.
            Assert.Equal("0", scene.ListCount.text);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void DropAllResetsEveryId()
        {
            Click("BarberStyleUp", "ProfessionUp", "RaceUp", "GenderUp");

            Click("DropAllButton");

            Assert.Equal(("1 1 1 1 1 1 1 1 1 0", "Driver"), (Ids, scene.ProfText.text));
            Assert.Contains("<Gender>1</Gender>", scene.XmlText.text);
        }
    }
}

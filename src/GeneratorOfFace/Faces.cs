/*
 * Builds random character faces from face-part sprites, and turns stored part IDs back into
 * sprites and resource paths. Every face sprite except colour overlays is loaded into a static
 * list of elements, each carrying IDs parsed from its resource path. GetRandFace clears the shared
 * FaceId dictionary and picks a race from the nation's chance table. It then picks body, cheeks,
 * eyes, hair, nose and barber in turn, filtering each candidate against the IDs already chosen and
 * copying its IDs into FaceId. GetAvatarByID and GetPathes read whatever dictionary FaceId holds
 * at that moment.
 */
using Helpers;
using Helpers.ResourceDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UIScripts;
using UnityEngine;

namespace GeneratorOfFace
{
    public class Faces
    {
        /// <summary>
        /// Each range's upper end is the child count of the matching resource folder, or 0 when the
        /// folder is not found; FaceHair starts at 0 so that having no facial hair is a valid
        /// choice. faceId must contain Gender, Race and Cheeks, because each is read with the
        /// indexer.
        /// </summary>
        public static Dictionary<string, Tuple<int, int>> MinMaxValues(Dictionary<string, int> faceId, Professions professions, int gender = 1) => new Dictionary<string, Tuple<int, int>>() {
            { "Race", new Tuple<int, int>(1, ResourceDB.GetFolder($"Media/FG/Body/{professions}/Gender_{faceId["Gender"]}")?.Children.Count ?? 0) },
            { "Cheeks", new Tuple<int, int>(1, ResourceDB.GetFolder($"Media/FG/Cheeks/Gender_{faceId["Gender"]}/Race_{faceId["Race"]}")?.Children.Count ?? 0) },
            { "Eyes", new Tuple<int, int>(1, ResourceDB.GetFolder($"Media/FG/Eyes/Gender_{faceId["Gender"]}/Race_{faceId["Race"]}")?.Children.Count ?? 0) },
            { "Hair", new Tuple<int, int>(1, ResourceDB.GetFolder($"Media/FG/Hair/Gender_{faceId["Gender"]}")?.Children.Count ?? 0) },
            { "Nose", new Tuple<int, int>(1, ResourceDB.GetFolder($"Media/FG/Nose/Gender_{faceId["Gender"]}/Race_{faceId["Race"]}")?.Children.Count ?? 0) },
            { "FaceHair", new Tuple<int, int>(0, ResourceDB.GetFolder($"Media/FG/Barber/Gender_{faceId["Gender"]}/Cheeks_{faceId["Cheeks"]}")?.Children.Count ?? 0) },
        };

        /// <summary>
        /// Nation table read by GetRaceID: children of the Countries element are matched on their
        /// Value attribute.
        /// </summary>
        private static XDocument Nations = LoadFilesHelper.LoadFile("Nations", "Data");

        public Dictionary<string, int> GetRandFace(string nation, Professions prof, int gender)
        {
            // Keys are copied to an array so values can be written while looping; the zeroing is
            // done in place, so a dictionary returned by an earlier call is cleared as well.
            foreach (var key in FaceId.Keys.ToArray())
            {
                FaceId[key] = 0;
            }
            if (ResArr.Count == 0)
            {
                ResArr = LoadFaceEl();
            }
            // Race is set before any part is picked, so Compatibility limits cheeks, eyes and nose
            // to this race.
            FaceId["Race"] = GetRaceID(nation);
            // The body is filtered only by type, gender, profession and the DefineToUse roll;
            // ordering by fresh Guids and taking the first gives a random pick, or null when
            // nothing passes.
            SingleFaceEl body = ResArr?.Where(x => x.Type == FacesElements.Body && x.ElementId["Gender"] == gender && x.profession == prof && DefineToUse(x)).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
            if (body?.FaceSprite != null)
            {
                SyncID(body);
            }
            // Each later part must agree with every non-zero ID already in FaceId, so this order
            // decides what constrains what; barber comes after cheeks because barber paths are
            // grouped by cheeks.
            SingleFaceEl cheeks = ResArr?.Where(x => x.Type == FacesElements.Cheeks && DefineToUse(x) && Compatibility(x)).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
            if (cheeks?.FaceSprite != null)
            {
                SyncID(cheeks);
            }
            SingleFaceEl eyes = ResArr?.Where(x => x.Type == FacesElements.Eyes && DefineToUse(x) && Compatibility(x)).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
            if(eyes?.FaceSprite != null)
            {
                SyncID(eyes);
            }

            SingleFaceEl hair = ResArr?.Where(x => x.Type == FacesElements.Hair && DefineToUse(x) && Compatibility(x)).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
            if (hair?.FaceSprite != null)
            {
                SyncID(hair);
            }

            SingleFaceEl nose = ResArr?.Where(x => x.Type == FacesElements.Nose && DefineToUse(x) && Compatibility(x)).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
            if (nose?.FaceSprite != null)
            {
                SyncID(nose);
            }

            SingleFaceEl barber = ResArr?.Where(x => x.Type == FacesElements.Barber && DefineToUse(x) && Compatibility(x)).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
            if (barber?.FaceSprite != null)
            {
                SyncID(barber);
            }

            // The colour is drawn from the chosen race only after all parts are picked.
            FaceId["Color"] = Helpers.FaceHairHelper.HairColorHelper.RandColor(FaceId["Race"]);
            // Returns the field itself, not a copy.
            return FaceId;
        }

        public string GetRandDriverUniform()
        {
            if(ResArr.Count == 0)
            {
                ResArr = LoadFaceEl();
            }

            // No DefineToUse roll here; returns null when no driver body element exists.
            return ResArr?.Where(x => x.Type == FacesElements.Body && x.profession == Professions.Driver).OrderBy(x => Guid.NewGuid()).FirstOrDefault()?.DriverUniform;
        }

        /// <summary>
        /// Keeps the element when the roll is at most its Coefficient, so a higher Coefficient
        /// makes an element more likely to survive the filter.
        /// </summary>
        private bool DefineToUse(SingleFaceEl element) => App.runtime.Rnd.Next(0, 101) <= element.Coefficient;

        /// <summary>
        /// Filled when the class is first used; the Count == 0 checks in the public methods reload
        /// it if that load found nothing.
        /// </summary>
        private static List<SingleFaceEl> ResArr = LoadFaceEl();

        private static List<SingleFaceEl> LoadFaceEl()
        {
            List<SingleFaceEl> resArr = new List<SingleFaceEl>();
            foreach (var item in LoadFilesHelper.FaceFiles)
            {
                // Colour overlays are skipped here; GetAvatarByID loads them by the fixed name
                // Color-1.
                if (!item.Name.Contains("Color-"))
                {
                    // A path such as Media/FG/Eyes/Gender_1/Race_2/Eyes_3 becomes the segments
                    // Eyes, Gender_1, Race_2, Eyes_3.
                    string[] pathes = item.ResourcesPath.Replace("Media/FG/", "").Split('/');
                    resArr.Add(new SingleFaceEl(LoadFilesHelper.LoadStaticFile<Sprite>(item.ResourcesPath), pathes));
                }
            }
            return resArr;
        }

        private void SyncID(SingleFaceEl OtherFaceEl)
        {
            // Only keys FaceId already has and that are still 0 are filled, so the first element
            // to supply a key wins; the race set by GetRaceID is not replaced by the body's.
            foreach (var item in OtherFaceEl.ElementId)
                if (FaceId.ContainsKey(item.Key) && FaceId[item.Key] == 0)
                    FaceId[item.Key] = item.Value;
        }

        private bool Compatibility(SingleFaceEl face, Dictionary<string, int> faceId)
        {
            // A zero on either side acts as a wildcard: with FaceId Gender 1 and Race 2, an
            // element with Race 3 fails, while one with Race 0 passes.
            foreach (var item in face.ElementId)
                if (faceId.ContainsKey(item.Key) && faceId[item.Key] != 0)
                    if(item.Value != 0 && faceId[item.Key] != item.Value) 
                        return false;
            return true;
        }

        private bool Compatibility(SingleFaceEl face)
        {
            return Compatibility(face, FaceId);
        }

        public ProfileAvatarProps GetAvatarByID(int age, Dictionary<string, int> otherFaceId, Professions prof, Color teamColor)
        {
            if (ResArr.Count == 0)
            {
                ResArr = LoadFaceEl();
            }
            // Stores the caller's dictionary by reference, so a later GetRandFace zeroes the
            // caller's values.
            FaceId = otherFaceId;
            ProfileAvatarProps profile = new ProfileAvatarProps
            {
                Race = Resources.Load<Sprite>($"Media/FG/Body/{prof}/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Body-1"),
                ColorClothing = Resources.Load<Sprite>($"Media/FG/Body/{prof}/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Color-1"),
                Cheeks = Resources.Load<Sprite>($"Media/FG/Cheeks/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Cheeks_{FaceId["Cheeks"]}"),
                Eyes = Resources.Load<Sprite>($"Media/FG/Eyes/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Eyes_{FaceId["Eyes"]}"),
                Hair = Resources.Load<Sprite>($"Media/FG/Hair/Gender_{FaceId["Gender"]}/Hairstyle_{FaceId["Hairstyle"]}"),
                Nose = Resources.Load<Sprite>($"Media/FG/Nose/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Nose_{FaceId["Nose"]}")
            };
            // Facial hair is loaded only above age 22; at exactly 22 it is null.
            profile.FaceHair = age > 22 ? Resources.Load<Sprite>($"Media/FG/Barber/Gender_{FaceId["Gender"]}/Cheeks_{FaceId["Cheeks"]}/Style_{FaceId["Style"]}") : null;
            profile.FaceHairColor = Helpers.FaceHairHelper.HairColorHelper.GetColor(FaceId["Color"]);
            profile.TeamColor = teamColor;
            // Head hair reuses the facial hair colour.
            profile.HairColor = profile.FaceHairColor;
            return profile;
        }

        public ProfileAvatarProps GetAvatarByID(int Age, Dictionary<string, int> OtherFaceId, Professions prof, Color TeamColor, string DriverUniform)
        {
            if (ResArr.Count == 0)
            {
                ResArr = LoadFaceEl();
            }
            FaceId = OtherFaceId;
            ProfileAvatarProps profile = new ProfileAvatarProps();

            // The body sprite is the named driver uniform file instead of Body-1.
            profile.Race = Resources.Load<Sprite>($"Media/FG/Body/{prof}/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/{DriverUniform}");
            profile.ColorClothing = Resources.Load<Sprite>($"Media/FG/Body/{prof}/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Color-1");
            profile.Cheeks = Resources.Load<Sprite>($"Media/FG/Cheeks/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Cheeks_{FaceId["Cheeks"]}");
            profile.Eyes = Resources.Load<Sprite>($"Media/FG/Eyes/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Eyes_{FaceId["Eyes"]}");
            profile.Hair = Resources.Load<Sprite>($"Media/FG/Hair/Gender_{FaceId["Gender"]}/Hairstyle_{FaceId["Hairstyle"]}");
            profile.Nose = Resources.Load<Sprite>($"Media/FG/Nose/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Nose_{FaceId["Nose"]}");
            profile.FaceHair = Age > 22 ? Resources.Load<Sprite>($"Media/FG/Barber/Gender_{FaceId["Gender"]}/Cheeks_{FaceId["Cheeks"]}/Style_{FaceId["Style"]}") : null;
            profile.FaceHairColor = Helpers.FaceHairHelper.HairColorHelper.GetColor(FaceId["Color"]);
            profile.HairColor = profile.FaceHairColor;
            profile.TeamColor = TeamColor;
            return profile;
        }

        /// <summary>
        /// A value of 0 means not chosen yet; SyncID and Compatibility both depend on that.
        /// </summary>
        public Dictionary<string, int> FaceId = new Dictionary<string, int>() {
            { "Gender", 0 }, { "Race", 0 }, { "Cheeks", 0 }, { "Style", 0 }, { "Hairstyle", 0 }, { "Color", 0 }, { "Body", 0 }, { "Nose", 0 }, { "Eyes", 0 }
        };

        public Dictionary<string, int> GetFaceId() => FaceId;

        /// <summary>
        /// Paths reflect FaceId's current contents; Body uses a hyphen before its ID, the others an
        /// underscore.
        /// </summary>
        public Dictionary<string, string> GetPathes(Professions prof)
        {
            return new Dictionary<string, string>()
            {
                { "Body", $"Media/FG/Body/{prof}/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Body-{FaceId["Body"]}" },
                { "Cheeks", $"Media/FG/Cheeks/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Cheeks_{FaceId["Cheeks"]}" },
                { "Eyes", $"Media/FG/Eyes/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Eyes_{FaceId["Eyes"]}" },
                { "Hair", $"Media/FG/Hair/Gender_{FaceId["Gender"]}/Hairstyle_{FaceId["Hairstyle"]}" },
                { "Nose", $"Media/FG/Nose/Gender_{FaceId["Gender"]}/Race_{FaceId["Race"]}/Nose_{FaceId["Nose"]}" },
                { "Barber", $"Media/FG/Barber/Gender_{FaceId["Gender"]}/Cheeks_{FaceId["Cheeks"]}/Style_{FaceId["Style"]}" }
            };
        }

        private int GetRaceID(string nation)
        {
            Dictionary<int, int> raceChances = new Dictionary<int, int>();
            // An unknown nation or a missing Countries element leaves an empty list.
            var nesting = Nations.Element("Countries")?.Elements().FirstOrDefault(x => x.Attribute("Value")?.Value == nation)?.Elements().ToList();
            nesting ??= new List<XElement>();
            foreach (XElement el in nesting)
            {
                // A missing or unparsable Id or Chance becomes 0; two entries with the same Id
                // make Add throw.
                int.TryParse(el.Attribute("Id")?.Value, out int id);
                int.TryParse(el.Attribute("Chance")?.Value, out int chance);
                raceChances.Add(id, chance);
            }
            return Helpers.FaceHairHelper.HairColorHelper.GetKeyByChance(raceChances);
        }
    }
}

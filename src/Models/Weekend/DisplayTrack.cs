/*
 * Wraps a stored track, loaded by id through the cache lookup, and passes most fields straight
 * through to the stored object. Flag and Preview images are taken first from runtime image
 * resources. If none match, they fall back to Unity Resources assets named by the track's short
 * code. SetPreview stores or replaces the runtime preview, so later Preview reads return it
 * instead of the bundled asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cache;
using Helpers;
using Helpers.Save;
using UnityEngine;

namespace Models.Weekend
{
    public class DisplayTrack
    {
        public int Id { get; set; }
        public Track Obj { get; set; }
        public string ShortCode => Obj.Shortcode;
        public string Country { get => Obj.Country; set => Obj.Country = value; }
        public int Laps => Obj.Laps;
        public double OvertakeDifficulty { get => Obj.OvertakeDifficulty; set => Obj.OvertakeDifficulty = value; }
        public double TyreWear { get => Obj.TyreWear; set => Obj.TyreWear = value; }
        public int RainPossibility { get => Obj.RainPossibility; set => Obj.RainPossibility = value; }
        public double FuelConsumption { get => Obj.FuelConsumption; set => Obj.FuelConsumption = value; }
        public int SlowCorners { get => Obj.SlowCorners; set => Obj.SlowCorners = value; }
        public int FastCorners { get => Obj.FastCorners; set => Obj.FastCorners = value; }
        public int Straights { get => Obj.Straights; set => Obj.Straights = value; }
        public bool IsTestTrack { get => Obj.IsTestTrack; set => Obj.IsTestTrack = value; }

        public Sprite Flag
        {
            get
            {
                // The flag is matched on the short code, ignoring case with the invariant culture.
                var texture = App.runtime.Resources.Flags.FirstOrDefault(item => { return string.Equals(item.Code, Obj.Shortcode, StringComparison.InvariantCultureIgnoreCase); })?.Texture;
                // The fallback path is built from ShortCode, for example "Media/FlagsFull/"
                // followed by the code.
                return texture ?? Resources.Load<Sprite>("Media/FlagsFull/" + ShortCode);
            }
        }

        public Sprite Preview
        {
            get
            {
                // Previews are matched on ExternalId equal to this track's Id, not on the short
                // code.
                var texture = Previews.FirstOrDefault(item => { return item.ExternalId == Id; })?.Texture;
                return texture ?? Resources.Load<Sprite>("Media/Tracks/" + ShortCode);
            }
        }

        private static List<ImageResource> Previews => App.runtime.Resources.Tracks;

        /// <summary>
        /// The cache key comes from nameof, so it is the text "Track", and the list is
        /// App.memory.Tracks.
        /// </summary>
        private static Func<int, Track> Get => CacheFactory.Add(nameof(Models.Weekend.Track), App.memory.Tracks);

        public DisplayTrack(int id)
        {
            Id = id;
            Obj = Get(id);
        }

        public void SetPreview(Texture2D texture)
        {
            var preview = Previews.FirstOrDefault(item => { return item.ExternalId == Id; });
            // Each track keeps one preview entry. An existing entry has its texture replaced, and
            // the texture is wrapped in SerializeTexture in both cases.
            if (preview == null) Previews.Add(new ImageResource { ExternalId = Id, Texture = new SerializeTexture(texture) });
            else preview.Texture = new SerializeTexture(texture);
        }
    }
}

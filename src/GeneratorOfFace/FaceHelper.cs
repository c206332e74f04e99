/*
 * Static entry points that create a Faces object for each call and pass their arguments on to it.
 * Two of the methods turn a numeric staff role into a profession. GenRandStaffFace also stores the
 * generated element dictionary in App.memory.Faces under a new id and returns that id.
 */
using System.Collections.Generic;
using System.Linq;
using Helpers.FaceHairHelper;
using GeneratorOfFace;
using UnityEngine;
using Helpers;
using UIScripts;
namespace GeneratorOfFace
{
    class FaceHelper
    {
        public static Dictionary<string,int> GenRandFace(string nation, Professions prof, int gender)
        {
            Faces face=new Faces();
            return face.GetRandFace(nation, prof, gender);
        }
        /// <summary>
        /// Role 1 maps to Designer, 2 to Engineer and any other value to Manager, and gender is
        /// always 1.
        /// </summary>
        public static int GenRandStaffFace(string nation, int role)
        {
            var faces = new Faces();
            var faceElementIdDict = role switch
            {
                1 => faces.GetRandFace(nation, Professions.Designer, 1),
                2 => faces.GetRandFace(nation, Professions.Engineer, 1),
                _ => faces.GetRandFace(nation, Professions.Manager, 1)
            };
            // The new id is one more than the largest existing key, or 1 when the store is empty;
            // for example, keys {3, 7} give 8.
            var id = App.memory.Faces.Keys.DefaultIfEmpty(0).Max() + 1;
            App.memory.Faces.Add(id,faceElementIdDict);
            return id;
        }

        public static ProfileAvatarProps GetAvatarProps(int Age, Dictionary<string,int> SetFaceID, Professions prof, Color TeamColor, string DriverUniform = null)
        {
            // A null uniform becomes "Body-1" before the lookup.
            DriverUniform ??= "Body-1";
            var current_face = new Faces();
            return current_face.GetAvatarByID(Age, SetFaceID, prof, TeamColor, DriverUniform);
        }

        public static ProfileAvatarProps GetStaffAvatarProps(int Age, Dictionary<string,int> SetFaceID, int role,Color TeamColor)
        {
            var faces = new Faces();
            // Same role mapping as GenRandStaffFace; no uniform is passed here.
            return role switch
            {
                1 => faces.GetAvatarByID(Age, SetFaceID, Professions.Designer, TeamColor),
                2 => faces.GetAvatarByID(Age, SetFaceID, Professions.Engineer, TeamColor),
                _ => faces.GetAvatarByID(Age, SetFaceID, Professions.Manager, TeamColor)
            };
        }

        public static string GetRandDriverUniform()
        {
            var faces = new Faces();
            return faces.GetRandDriverUniform();
        }
    }
}

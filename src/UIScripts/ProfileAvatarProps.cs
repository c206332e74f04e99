/*
 * Holds an avatar's sprites and colours, and draws them by replacing a container's children with a
 * sized canvas of stacked images. The layers go in a fixed order, race first and face hair last,
 * so later layers are drawn over earlier ones. Clothing is tinted with TeamColor, hair and face
 * hair with their own colours, and the rest with white, which leaves them untinted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

namespace UIScripts
{
    public class ProfileAvatarProps
    {
        public Sprite Race;
        public Sprite ColorClothing;
        public Sprite Cheeks;
        public Sprite Eyes;
        public Sprite Hair;
        public Sprite Nose;
        public Sprite FaceHair;
        public Color FaceHairColor;
        public Color HairColor;
        public Color TeamColor;

        public VisualElement AddToContainer(VisualElement container, int width = 150, int height = 150)
        {
            container.Clear();
            var canvas = new VisualElement { name = "face-canvas" };
            canvas.style.width = width;
            canvas.style.height = height;
            var layers = new List<(Sprite sprite, Color color)>
            {
                (Race, Color.white), (ColorClothing, TeamColor), (Cheeks, Color.white), (Eyes, Color.white),
                (Nose, Color.white), (Hair, HairColor), (FaceHair, FaceHairColor)
            };
            foreach (var (sprite, color) in layers)
            {
                // A missing part is skipped rather than drawn as an empty image.
                if (sprite == null) continue;
                canvas.Add(new Image { sprite = sprite, tintColor = color });
            }

            container.Add(canvas);
            return canvas;
        }
    }
}

/*
 * Drives a face editor screen. Ten numeric text fields hold the face settings. TryUpdateImage
 * reads them, loads the matching sprites and hair colour, paints the face layers and mirrors the
 * settings as XML. The list methods collect the XElement built by the last successful redraw, and
 * WriteList saves them all to one file and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using GeneratorOfFace;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using System.Xml.Linq;
using Helpers.FaceHairHelper;

namespace GeneratorOfFace
{
    class FaceRedactor : MonoBehaviour
    {
        [SerializeField]
        Text ListCount;
        [SerializeField]
        TMP_InputField XML_Text;
        [SerializeField]
        TextMeshProUGUI ProfText;
        /// <summary>
        /// Read by index: 0 gender, 1 profession, 2 race, 3 body, 4 cheeks, 5 nose, 6 eyes, 7
        /// hairstyle, 8 colour, 9 barber style.
        /// </summary>
        [SerializeField]
        TextMeshProUGUI[] TextID;
        public GameObject Body;
        public GameObject Cheeks;
        public GameObject Eyes;
        public GameObject Hair;
        public GameObject Nose;
        public GameObject Barber;
        /// <summary>
        /// Element built by the latest redraw that got past the colour check; AddFaceToList stores
        /// this instance.
        /// </summary>
        XElement FaceID_el;

        /// <summary>
        /// Sprites are held in the order Body, Cheeks, Eyes, Hair, Nose, Barber.
        /// </summary>
        List<XElement> FacesElements = new List<XElement>();Sprite[] Sprites = new Sprite[6];
        Color HairAndBarbColor = Color.white;
        public bool TryUpdateImage()
        {
            var Face = new Faces();
            // int.Parse throws on any field that is not a whole number, so every field must hold
            // digits before this runs.
            int[] IntID = TextID.Select(x => int.Parse(x.text)).ToArray();

            Professions prof;
            
            switch (IntID[1])
            {
                // A profession code outside 1 to 4 fails before any sprite or text is changed.
                default:
                    return false;
                case 1:
                    prof = Professions.Driver;
                    break;
                case 2:
                    prof = Professions.Designer;
                    break;
                case 3:
                    prof = Professions.Engineer;
                    break;
                case 4:
                    prof = Professions.Manager;
                    break;
            }
            Face.FaceId["Gender"] = IntID[0];

            Face.FaceId["Race"] = IntID[2];

            Face.FaceId["Body"] = IntID[3]; ;

            Face.FaceId["Cheeks"] = IntID[4];

            Face.FaceId["Nose"] = IntID[5];

            Face.FaceId["Eyes"] = IntID[6];

            Face.FaceId["Hairstyle"] = IntID[7];

            Face.FaceId["Color"] = IntID[8];

            Face.FaceId["Style"] = IntID[9];

            // Paths come from the ids just set together with the profession.
            var Pathes = Face.GetPathes(prof);

            Sprites[0] = Resources.Load<Sprite>(Pathes["Body"]);
            Sprites[1] = Resources.Load<Sprite>(Pathes["Cheeks"]);
            Sprites[2] = Resources.Load<Sprite>(Pathes["Eyes"]);
            Sprites[3] = Resources.Load<Sprite>(Pathes["Hair"]);
            Sprites[4] = Resources.Load<Sprite>(Pathes["Nose"]);
            Sprites[5] = Resources.Load<Sprite>(Pathes["Barber"]);
            int i;
            // The loop stops before index 5, so only the five required layers must load; a missing
            // barber sprite is allowed and handled below.
            for (i = 0; i < Sprites.Length-1; i++)
                if (Sprites[i] == null)
                    return false;
            ProfText.text = prof.ToString();
            Body.GetComponent<Image>().sprite = Sprites[0];
            Cheeks.GetComponent<Image>().sprite = Sprites[1];
            Eyes.GetComponent<Image>().sprite = Sprites[2];
            Hair.GetComponent<Image>().sprite = Sprites[3];
            Nose.GetComponent<Image>().sprite = Sprites[4];
            var col = HairColorHelper.GetColor(Face.FaceId["Color"]);
            // An all-zero colour fails the call. By this point the five layer sprites and the
            // profession label are already applied, and only the colour, barber and XML steps are
            // skipped.
            if (col.Equals(default(Color)))
                return false;
            HairAndBarbColor = col;
            Hair.GetComponent<Image>().color = HairAndBarbColor;
            if (Sprites[5] == null)
            {
                Barber.SetActive(false);
                // With no barber sprite, the barber field is forced back to 0 so the stored
                // settings match what is drawn.
                TextID[9].text = "0";
            }
            else
            {
                Barber.SetActive(true);
                Barber.GetComponent<Image>().sprite = Sprites[5];
                Barber.GetComponent<Image>().color = HairAndBarbColor;
            }
            FaceID_el = DefineEl();
                
            FaceID_el.ToString();
            XML_Text.text = FaceID_el.ToString();
            return true;
            
        }

        void Start()
        {
            TryUpdateImage();
        }

        /// <summary>
        /// Resets every field to 1 and the last field to 0, then redraws.
        /// </summary>
        public void DropAll()
        {
            foreach (var item in TextID)
            {
                item.text = "1";
            }
            TextID.Last().text = "0";
            TryUpdateImage();
        }

        /// <summary>
        /// Builds the XML from the raw field texts, not from the parsed ints. The element order
        /// differs from the field order: Nose (field 5) is written before Eyes (field 6).
        /// </summary>
        XElement DefineEl()
        {
            XElement Face_el = new XElement("Face");

            XElement Gender_el = new XElement("Gender", TextID[0].text);
            XElement Prof_el = new XElement("Profession", TextID[1].text);
            XElement Race_el = new XElement("Race", TextID[2].text);

            XElement Body_el = new XElement("Body", TextID[3].text);
            XElement Cheeks_el = new XElement("Cheeks", TextID[4].text);
            XElement Nose_el = new XElement("Nose", TextID[5].text);
            XElement Eyes_el = new XElement("Eyes", TextID[6].text);

            XElement HairStyle_el = new XElement("HairStyle", TextID[7].text);
            XElement Color_el = new XElement("Color", TextID[8].text);
            XElement BarberStyle_el = new XElement("BarberStyle", TextID[9].text);

            Face_el.Add(Gender_el, Prof_el, Race_el, Body_el, Cheeks_el, Nose_el, Eyes_el, HairStyle_el, Color_el, BarberStyle_el);
            return Face_el;
        }
        public void AddFaceToList()
        {
            // A face is added only when the redraw succeeds, so the list never receives an element
            // from a failed draw.
            if (TryUpdateImage())
                FacesElements.Add(FaceID_el);
            ListCount.text = FacesElements.Count.ToString();
        }
        public void DellFaceFromList()
        {
            // Removing the last entry undoes the most recent add; on an empty list only the count
            // label is refreshed.
            TryUpdateImage();
            if (FacesElements.Count > 0)
                FacesElements.Remove(FacesElements.Last());
            ListCount.text = FacesElements.Count.ToString();
        }

        public void WriteList()
        {
            XElement Faces = new XElement("Faces");

            foreach (var item in FacesElements)
            {
                Faces.Add(item);
            }
            // The file name has no directory, so the file is written relative to the process
            // working directory. The list is cleared only after the save.
            Faces.Save("Faces.xml");
            FacesElements.Clear();
            ListCount.text = FacesElements.Count.ToString();
            XML_Text.text = "\t\tFile located into \n\"Open Wheel Manager2\" folder.";
        }

    }
}

/*
 * Lets buttons step a number shown in a text field up or down by one, then asks the FaceRedactor
 * on Face to redraw the face and undoes the step if the redraw reports failure.
 */
using UnityEngine;
using TMPro;
namespace GeneratorOfFace
{
    class ChangeValue : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI Value;
        [SerializeField]
        GameObject Face;
        public void TryUpValue()
        {
            // Text that is not a number parses as 0, so the step starts from 0.
            int.TryParse(Value.text,out int i);
            i++;
            Value.text = i.ToString();
            // The new value is written before the redraw runs and restored afterwards when
            // TryUpdateImage returns false or Face is unset, since the null-conditional result
            // then falls to true through the ?? operator.
            if ( !Face?.GetComponent<FaceRedactor>().TryUpdateImage() ?? true )
            {
                i--;
                Value.text = i.ToString();
            }
        }
        public void TryDownValue()
        {
            int.TryParse(Value.text, out int i);
            i--;
            Value.text = i.ToString();
            if (!Face?.GetComponent<FaceRedactor>().TryUpdateImage() ?? true)
            {
                i++;
                Value.text = i.ToString();
            }
        }
    }
}

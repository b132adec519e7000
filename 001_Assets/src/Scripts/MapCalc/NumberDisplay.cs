/*
 * Shows an integer as a row of digit sprites, one renderer per digit. It hides leading zeros, and
 * hides every digit when the value is zero. Setting number renders immediately, while Update,
 * which also runs in edit mode, re-renders when the serialized value changes. NumberToElements
 * splits a number into zero-padded digits and is shared with CalculationDiplay.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class NumberDisplay : MonoBehaviour
    {
        public SpriteRenderer[] renderers;
        /// <summary>
        /// Indexed by digit value, so element 0 must be the 0 sprite and so on through 9.
        /// </summary>
        public Sprite[] numberSprites;

        [SerializeField] int _Number;
        public int number {
            get { return _Number; }
            set {
                _Number = value;
                OldNumber = value;
                RenderNumber();
            }
        }

        /// <summary>
        /// Example with three renderers and 47: digits [0,4,7] get their sprites, and the first
        /// renderer is hidden because it holds a leading zero.
        /// </summary>
        void RenderNumber() {

            if (number == 0)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].gameObject.SetActive(false);
                }
                return;
            }

            int[] elements = NumberToElements(number, renderers.Length);

            if (renderers.Length < elements.Length)
            {
                Debug.LogError("Number is to large for given renderers");
                return;
            }

            int firstVisibleElement = -1;
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sprite = numberSprites[elements[i]];
                if (firstVisibleElement == -1 && elements[i] != 0)
                {
                    firstVisibleElement = i;
                }
            }

            for (int i = 0; i < renderers.Length; i++)
            {
                if (i < firstVisibleElement)
                {
                    renderers[i].gameObject.SetActive(false);
                }
                else
                {
                    renderers[i].gameObject.SetActive(true);
                }
            }
            
        }

        /// <summary>
        /// Returns the decimal digits of number, left-padded with zeros up to expectedLenght; a
        /// longer number keeps all its digits, e.g. 47 with 3 gives [0,4,7] and 1234 with 3 gives
        /// [1,2,3,4].
        /// </summary>
        public static int[]NumberToElements(int number, int expectedLenght) {
            List<int> intList = new List<int>();
            string s = number.ToString();
            while (s.Length < expectedLenght) { s = 0.ToString() + s; }
            

            char[] NrArray =s.ToCharArray();
            for (int i = 0; i < s.Length; i++)
            {
                intList.Add(int.Parse(NrArray[i].ToString()));
            }

            return intList.ToArray();
        }
        /// <summary>
        /// Starts at int.MinValue so the first Update with a nonzero value always renders.
        /// </summary>
        int OldNumber = int.MinValue;

        // Update is called once per frame
        void Update()
        {
            if (renderers == null) { return; }
            if (renderers.Length == 0) { return; }

            if (numberSprites == null) { return; }
            if (numberSprites.Length == 0) { return; }

            // In the editor, Update does not render a zero, so the digits keep whatever they last
            // showed.
            if (number == 0 && Application.isEditor) { return; }

            if (OldNumber != number)
            {
                OldNumber = number; //This needs to be before!
                RenderNumber();
            }

            return;
        }

        
    }

/*
 * Parses a calculation text such as "345+27", or "345+27=372" when HasResult is set, into its
 * operands and result. It shows them with one NumberDisplay per number plus an operator sprite.
 * Setting calculation or hideResult re-renders at once, and in edit mode Update re-renders when
 * the serialized text changes and is well formed. A render must happen before the instance
 * HasTrecerePesteOrdin is called, because that method checks isValid, which only RendereCalc sets.
 * RegionCalc also uses the static HasTrecerePesteOrdin to reject generated sums and differences
 * that would carry or borrow in any column.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class CalculationDiplay : MonoBehaviour
    {
        /// <summary>
        /// When true the text must end in "=" plus the result, and a third display shows it; when
        /// false the result is computed from the operands.
        /// </summary>
        public bool HasResult;
        /// <summary>
        /// Displays in order: first operand, second operand, then the result when HasResult;
        /// RendereCalc needs at least three, or two, of them accordingly.
        /// </summary>
        public NumberDisplay[] calcElements;
        public SpriteRenderer operatorRenderer;
        /// <summary>
        /// Index 0 is shown for addition, index 1 for subtraction.
        /// </summary>
        public Sprite[] operators;

        [SerializeField] bool _hideResult;
        public bool hideResult { 
            get { return _hideResult; }
            // Re-renders so the result display is shown or hidden immediately.
            set { 
               _hideResult = value;
                RendereCalc();
            }
            }

        [ReadOnly]
        public bool hasTrecere;

        [ReadOnly]
        public bool isValid;

        [ReadOnly]
        [SerializeField] int _Result;

        [SerializeField] string _Calculation;
        public string calculation { 
            get { return _Calculation; }
            // OldCalculation is synced so Update does not render the same text again; hasTrecere
            // is computed after RendereCalc because the check throws until the render has set
            // isValid.
            set {
                _Calculation = value;
                OldCalculation = value;
                RendereCalc(); 
                hasTrecere = HasTrecerePesteOrdin();
            }
        }

        public int Result { get { return _Result; } }

        /// <summary>
        /// With too few displays it logs an error and leaves everything as it was; otherwise it
        /// writes each number into its display, picks the operator sprite and caches the result.
        /// </summary>
        void RendereCalc() {
            if (HasResult && calcElements.Length < 3) {
                Debug.LogError("Someting wrong with number diplays");
                return;
            }

            if (!HasResult && calcElements.Length < 2)
            {
                Debug.LogError("Someting wrong with number diplays");
                return;
            }

            Calculation c = GetCalculation(_Calculation);
            operatorRenderer.sprite = c.isAddition ? operators[0] : operators[1];
            // This is the number after "=" when HasResult, otherwise the computed value, e.g.
            // "345-27" gives 318.
            _Result = c.nr3;

            int[] array;

            if (HasResult) { array = new int[] { c.nr1, c.nr2, c.nr3 }; }
            else { array = new int[] { c.nr1, c.nr2 }; }



            for (int i = 0; i < array.Length; i++)
            {
                calcElements[i].number = array[i];
            }

            // Only the third display is toggled; the operands stay visible.
            if (HasResult) { calcElements[2].gameObject.SetActive(!hideResult); }

            isValid = true;
        }

        /// <summary>
        /// Splits on "=" first when HasResult, then on the operator; a "+" anywhere makes it an
        /// addition, otherwise it splits on "-". Example: "345+27=372" gives nr1 345, nr2 27, nr3
        /// 372. The text parsed is the _Calculation field.
        /// </summary>
        Calculation GetCalculation(string Calc)
        { 
            int nr1;
            int nr2;
            int nr3 = -1;
            bool isAddition = _Calculation.Contains("+");
            string operatorstr = _Calculation;

            if (HasResult)
            {
                string[] ops2 = operatorstr.Split(new char[] { '=' });
                nr3 = int.Parse(ops2[1]);
                operatorstr = ops2[0];
            }

            string[] ops = operatorstr.Split(isAddition? '+' : '-');
            nr1 = int.Parse(ops[0]);
            nr2 = int.Parse(ops[1]);

            if (!HasResult) { nr3 = isAddition ? nr1 + nr2 : nr1 - nr2; }
            return new Calculation(nr1, nr2, nr3, isAddition);
        }
        /// <summary>
        /// Last text rendered; Update compares against it to notice edits made in the inspector.
        /// </summary>
        string OldCalculation;
        // Update is called once per frame
        void Update()
        {
            // Update also runs in edit mode; these guards skip frames while references are
            // unassigned or the text is still partial, e.g. "345+" or "345+27=", so parsing never
            // sees an incomplete expression.
            if (calcElements == null) { return; }
            if (calcElements.Length == 0) { return; }

            if (operators == null) { return; }
            if (operators.Length == 0) { return; }

            if (operatorRenderer == null) { return; }

            if (string.IsNullOrEmpty(calculation)) { return; }

            if (HasResult && !calculation.Contains("=")) { return; }

            if (HasResult && calculation.EndsWith("=")) { return; }

            if (!calculation.Contains("+") && !calculation.Contains("-")) { return; }

            if (calculation.EndsWith("+")) { return; }

            if (calculation.EndsWith("-")) { return; }

            if (OldCalculation != calculation)
            {
                OldCalculation = calculation; //This needs to be before!
                RendereCalc();
                hasTrecere = HasTrecerePesteOrdin();
            }

            return;
        }

        public bool HasTrecerePesteOrdin() {
            if (!isValid)
            {
                throw new Exception("Wait for first render");
            }
            return HasTrecerePesteOrdin(GetCalculation(_Calculation));
        }

        /// <summary>
        /// Pads both operands to the digit count of the larger one and compares column by column: a
        /// column summing over 9 (addition) or whose first digit is smaller than the second
        /// (subtraction) returns true. Example: 345+27 pads to [3,4,5] and [0,2,7], and 5+7=12
        /// gives true, while 345+23 gives false.
        /// </summary>
        public static bool HasTrecerePesteOrdin(Calculation tempCalc)
        {
            int maxL = tempCalc.nr1 > tempCalc.nr2 ? tempCalc.nr1.ToString().Length : tempCalc.nr2.ToString().Length;
            int[] l1 = NumberDisplay.NumberToElements(tempCalc.nr1, maxL);
            int[] l2 = NumberDisplay.NumberToElements(tempCalc.nr2, maxL);

            if (tempCalc.isAddition)
            {
                for (int i = 0; i < l1.Length; i++)
                {
                    if (l1[i] + l2[i] > 9)
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < l1.Length; i++)
                {
                    if (l1[i] - l2[i] < 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

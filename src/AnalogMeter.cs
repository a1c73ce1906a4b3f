/*
 * Lays out a row of digit circles like an odometer and turns them from currentNumber. Start
 * creates the circles as children of this object, using firstCirclePrefab for circle 0 when one is
 * assigned, and fills the circles array that Update depends on. Each frame Update repositions the
 * circles, spins circle 0 by currentNumber, and turns the next circle when the lower places of
 * currentNumber near rollover.
 */
using UnityEngine;

public class AnalogMeter : MonoBehaviour
{
    class Digit
    {
        public float pow;
        public int count;
        public Transform circle;

        public Digit(Transform circle, int count)
        {
            this.circle = circle;
            this.count = count;

            // With count 3, pow is 1000.
            pow = Mathf.Pow(10, count);
        }

        bool ReadyToRotate(float target)
        {
            // With pow 100 and target 1295, the remainder is 95, which is above 90, so this
            // returns true.
            float currentDigit = target % pow;
            return currentDigit < pow && currentDigit > pow - pow / 10f;
        }

        public void Rotate(float current)
        {

        }
    }

    public GameObject mainCirclePrefab;
    public GameObject firstCirclePrefab;

    public int digitsCount = 6;
    public float currentNumber;
    public float distanceBetweenCircles = 1;

    Transform[] circles;

    // Use this for initialization
    void Start()
    {
        circles = new Transform[digitsCount];

        GameObject firstCircle = firstCirclePrefab ? Instantiate(firstCirclePrefab) : Instantiate(mainCirclePrefab);
        firstCircle.transform.SetParent(transform);
        circles[0] = firstCircle.transform;

        for (int i = 1; i < digitsCount; i++)
        {
            GameObject c = Instantiate(mainCirclePrefab);
            c.transform.SetParent(transform);

            circles[i] = c.transform;
        }

        for (int i = 0; i < digitsCount; i++)
        {
            Transform circle = circles[i];
            // Higher places sit further left; with a spacing of 1, circle 3 is at x = -3.
            circle.localPosition = new Vector3(i * -distanceBetweenCircles, 0, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < digitsCount; i++)
        {
            Transform circle = circles[i];
            circle.localPosition = new Vector3(i * -distanceBetweenCircles, 0, 0);

            if (i == 0)
                circle.localEulerAngles = new Vector3(360f * (currentNumber / Mathf.Pow(10, i + 1)), 0, 90);

            float pow = Mathf.Pow(10, i + 1);
            float currentDigit = currentNumber % pow;

            // The window shrinks with the place. At i=1 the threshold is 95, so currentNumber 97
            // turns circle 2 to 34.92 degrees. The first check keeps i+1 inside the array.
            if (i + 1 < digitsCount && currentDigit < pow && currentDigit > pow - pow / (10 * (i + 1)))
            {
                // Only the world-space x angle is replaced, and y and z are kept.
                Vector3 angle = circles[i + 1].eulerAngles;
                angle.x = 360f * (currentNumber / Mathf.Pow(10, i + 2));
                circles[i + 1].eulerAngles = angle;

                Debug.Log(angle.x);
            }

        }
    }
}

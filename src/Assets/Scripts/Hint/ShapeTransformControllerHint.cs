/*
 * Leads the player toward a required position, scale or rotation of a shape once the hint event
 * fires. Each enabled instance counts itself in a static field, and Hint waits for that field to
 * reach zero. On the event, a coroutine picked by the controller type watches the shape every
 * fixed step. Once the player passes or nears the target, the coroutine destroys the controller's
 * object and snaps the shape to the required value.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;

public class ShapeTransformControllerHint : MonoBehaviour
{
    /// <summary>
    /// Goes up in OnEnable and down in OnDisable, so it equals the number of enabled instances.
    /// </summary>
    public static int NumberOfInCompleteHint = 0;

    public Vector2 requiredPos;
    public float requiredScale;
    public float requiredRotation;

    public ShapeTransformController shapeTransformController;
    public GameObject hintObject;
    public Transform hintArrowContainer;
    public Transform hintArrow;

    private void OnEnable()
    {
        DalEvent<Hint.EventShow>.Register(OnHintShow);
        ++NumberOfInCompleteHint;
    }

    private void OnDisable()
    {
        DalEvent<Hint.EventShow>.Unregister(OnHintShow);
        --NumberOfInCompleteHint;
    }

    private void OnHintShow()
    {
        hintObject.SetActive(true);
        switch(shapeTransformController.type)
        {
            case ShapeTransformController.Type.Rotate:
                StartCoroutine(ShowRotateHint());
                break;
            case ShapeTransformController.Type.Scale:
                StartCoroutine(ShowScaleHint());
                break;
            case ShapeTransformController.Type.Translate:
                StartCoroutine(ShowTranslateHint());
                break;
        }
    }

    private IEnumerator ShowScaleHint()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        // Only the x scale is read, but the snap writes requiredScale to both x and y.
        float oldScale = shapeTransformController.shapeTransform.localScale.x;
        yield return wait;

        while(true)
        {
            float currentScale = shapeTransformController.shapeTransform.localScale.x;
            float currentScaleDir = currentScale - oldScale;
            float requiredScaleDir = currentScale - requiredScale;

            float currentScaleDif = Mathf.Abs(currentScale - requiredScale);
            float oldScaleDif = Mathf.Abs(oldScale - requiredScale);


            // Snaps when the last step moved in the same direction as the offset from the target
            // and the distance grew. With required 2, going from 2.1 to 2.3 gives directions +0.2
            // and +0.3 and a distance of 0.3 > 0.1, so it snaps.
            if (DalMath.AreSignsSame(currentScaleDir, requiredScaleDir) && currentScaleDif > oldScaleDif)
            {
                // Destroy takes effect at the end of the frame, so the shape reference still works
                // on the next line.
                Destroy(shapeTransformController.gameObject);
                shapeTransformController.shapeTransform.localScale = new Vector3(requiredScale, requiredScale, 1);
                yield break;
            }
            
            oldScale = currentScale;
            yield return wait;
        }
    }


    private IEnumerator ShowRotateHint()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        // Comparing up-axis directions avoids the jump where Euler z wraps from 359 to 0.
        Vector2 reqVector = Quaternion.Euler(0, 0, requiredRotation) * Vector3.up;
        Vector2 oldVector = Quaternion.Euler(0, 0, shapeTransformController.shapeTransform.rotation.eulerAngles.z) * Vector3.up;
        yield return wait;

        while (true)
        {
            Vector2 currentVec = Quaternion.Euler(0, 0, shapeTransformController.shapeTransform.rotation.eulerAngles.z) * Vector3.up;
            float oldAngle = DalMath.ClockwiseAngle(reqVector, oldVector);
            // Both angles come from DalMath.ClockwiseAngle measured from oldVector. When this
            // step's angle is larger than the angle to the target, the rotation counts as having
            // passed the target and is snapped.
            float newAngle = DalMath.ClockwiseAngle(currentVec, oldVector);

            if (newAngle > oldAngle)
            {
                Destroy(shapeTransformController.gameObject);
                shapeTransformController.shapeTransform.rotation = Quaternion.Euler(0, 0, requiredRotation);
                yield break;
            }

            oldVector = currentVec;
            yield return wait;
        }
    }


    private IEnumerator ShowTranslateHint()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        hintArrowContainer.gameObject.SetActive(true);
        // The arrow bobs 0.25 units above its starting local position.
        var arrowOffsetInter = new DalInterpolationV2(hintArrow.transform.localPosition, hintArrow.transform.localPosition + Vector3.up * 0.25f, DalEasing.SmoothStart2Stop2);
        float timer = 0f;

        // The target is for this object: requiredPos minus the offset from this object to the
        // shape. With the shape at (1,0), this object at (0,0) and requiredPos (3,2), the offset
        // is (1,0) and the target is (2,2).
        Vector2 controllerToShape = shapeTransformController.shapeTransform.position - transform.position;
        Vector2 target = requiredPos - controllerToShape;

        while (true)
        {
            Vector2 toTarget = (target - (Vector2)transform.position);
            // Turns the arrow so its up axis points at the target.
            hintArrowContainer.transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.up, toTarget));
            hintArrow.transform.localPosition = arrowOffsetInter.InterpolatePingPong(timer);
            timer += Time.fixedDeltaTime;

            // The snap comes within 0.25 units of the target.
            if (toTarget.magnitude < 0.25f)
            {
                Destroy(shapeTransformController.gameObject);
                shapeTransformController.shapeTransform.position = requiredPos;
                yield break;
            }

            yield return wait;
        }
    }
}

/*
 * Recycles a scrolling set piece. When its renderer leaves every camera's view while it sits left
 * of its parent's origin, it is moved to the anchor object's x plus a fixed offset.
 */
using UnityEngine;


public class SetPieceLoopingBehavior : MonoBehaviour
{
    public Transform _objectToOffsetFrom;
    public float _amountToOffsetFromObject;

    private Transform _myTransform;

    void Awake()
    {
        this._myTransform = this.transform;
    }

    void OnBecameInvisible()
    {
        if (this._objectToOffsetFrom != null && this._myTransform != null)
        {
            // The x < 0 check skips pieces that become invisible on the right-hand side.
            if (this._myTransform.localPosition.x < 0f)
            {
                this._myTransform.localPosition = new Vector3(this._objectToOffsetFrom.localPosition.x + this._amountToOffsetFromObject, this._myTransform.localPosition.y, this._myTransform.localPosition.z);
            }
        }
    }
}

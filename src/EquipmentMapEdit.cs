using UnityEngine;

/// <summary>
/// Lets an emblem be dragged on the map while emblem editing is on. Dragging starts on mouse down
/// and stops on mouse up over this object's collider.
/// </summary>
public class EquipmentMapEdit : MonoBehaviour {
    //Param
    bool m_isDrag = false;

	// Update is called once per frame
	void Update () {
        // Nothing moves outside edit mode, and a drag still held when it ended is dropped.
        if (!PxTapGameControl.instance.m_isEditEM) {
            m_isDrag = false;
            return;
        }
        //未拖曳
	    if ( !m_isDrag )
            return;
        // A mouse on a desktop brings no touches, so the pointer is followed there instead.
        if (Input.touchCount > 0)
            MobileInput();
        else
            MouseInput();
    }

    void OnMouseDown() {
        // Presses made outside edit mode never start a drag.
        if (!PxTapGameControl.instance.m_isEditEM)
            return;
        //準備拖曳
        m_isDrag = true;
    }

    void OnMouseUp() {
        if (!PxTapGameControl.instance.m_isEditEM)
            return;
        //結束拖曳
        m_isDrag = false;
    }

    void MouseInput() {
        // The object moves only when the pointer's world point lies inside the allowed polygon.
        // Otherwise it stays where it was. The 1f z value places it one unit in front of the
        // camera.
        bool isBelong = MovePath.IsEMPosInPolygon(PxTapGameControl.instance.m_SheepCamera.ScreenToWorldPoint(Input.mousePosition));
        if( isBelong )
            transform.position = PxTapGameControl.instance.m_SheepCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x , Input.mousePosition.y , 1f));
    }

    void MobileInput() {
        // Follows the first touch, with the same polygon check and the same depth as the mouse
        // version.
        bool isBelong = MovePath.IsEMPosInPolygon(PxTapGameControl.instance.m_SheepCamera.ScreenToWorldPoint(Input.touches[0].position));
        if (isBelong)
            transform.position = PxTapGameControl.instance.m_SheepCamera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 1f));
    }
}

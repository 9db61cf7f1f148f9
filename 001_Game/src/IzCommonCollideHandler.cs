/*
 * Keeps a moving object out of walls and on top of ground using trigger contacts, with tags
 * telling the two apart. On wall entry it picks the struck face of the wall's box and, when
 * Reflect is set, passes that face's normal to the impact manager. While the object overlaps a
 * wall, it is nudged outward on each stay callback. Ground contact marks the object grounded,
 * zeroes its vertical speed and snaps it to the ground's top.
 */
using UnityEngine;

class IzCommonCollideHandler : MonoBehaviour
{
    /// <summary>
    /// Picks the wall face nearest this object as one of four horizontal axes. The direction from
    /// the wall's center to the closest bounds point is measured against +x, and the angles of the
    /// XZ half-diagonal split the left and right sides from the front and back. Example: bounds of
    /// 4 by 2 give fd 0.894 and limits of 26.6 and 153.4 degrees, so 170 degrees is left and 90
    /// degrees falls to the z sign.
    /// </summary>
    Vector3 CalculateHitFaceNormal(Collider other)
    {
        Vector3 center = this.gameObject.transform.position;
        Vector3 otherCenter = other.gameObject.transform.position;
        Vector3 hitPos = other.ClosestPointOnBounds(center);

        Vector3 vec;
        Vector3 bounds = other.bounds.size;
        float fFaceAngle = Vector3.Angle(Vector3.right, (hitPos-otherCenter));
        float fFaceWidth = bounds.x / 2;
        float fFaceHeight = bounds.z / 2;
        float fXZHalfDiagonalLen = Mathf.Sqrt(fFaceWidth * fFaceWidth + fFaceHeight * fFaceHeight);
        float fd = fFaceWidth / fXZHalfDiagonalLen;
        float fFrontMaxAngle = Mathf.Acos(fd)*Mathf.Rad2Deg;
        float fFrontMinAngle = Mathf.Acos(-fd)*Mathf.Rad2Deg;
        if (fFaceAngle > fFrontMinAngle) // 左侧
        {
            vec = Vector3.left;
        }
        else if (fFaceAngle < fFrontMaxAngle) // 右侧
        {
            vec = Vector3.right;
        }
        else if (hitPos.z - otherCenter.z > 0) // 前侧
        {
            vec = Vector3.forward;
        }
        else // 后侧
        {
            vec = Vector3.back;
        }

        return vec;
    }

    string m_sObstacleName = "Wall";
    string m_sGroundName = "Ground";
    bool m_bReflect = false;
    public bool Reflect
    {
        set { m_bReflect = value; }
    }

    bool m_bIsInsideBox = false;
    public bool IsInsideBox
    {
        get { return m_bIsInsideBox; }
    }

    void OnCollisionEnter(Collision collision)
    {
    }

    void OnCollisionExit(Collision collision)
    {
    }

    void OnCollisionStay(Collision collisionInfo)
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(m_sObstacleName))
        {   
            Vector3 vHitFaceNormal = CalculateHitFaceNormal(other);
            if (m_bReflect) 
                IzCustomImpactManager.GetInstance().HitWall(this.gameObject, vHitFaceNormal);

            m_bIsInsideBox = true;
        }

        if (other.gameObject.CompareTag(m_sGroundName))
        {
            IzCustomImpactManager.GetInstance().SetIsGround(this.gameObject, true);

            Vector3 vel =IzCustomImpactManager.GetInstance().GetObjectVelocity(this.gameObject) ;
            vel.y = 0;
            IzCustomImpactManager.GetInstance().SetVelocity(this.gameObject, vel);

            var p = this.gameObject.transform.position;
            p.y = other.bounds.max.y;
            this.gameObject.transform.position = p;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag(m_sObstacleName)) 
        {            
            m_bIsInsideBox = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag(m_sObstacleName))
        {
            Vector3 vHitFaceNormal = CalculateHitFaceNormal(other);
            vHitFaceNormal.Normalize();
            // This is a small fixed step per stay callback, so escaping a deep overlap takes many
            // frames.
            IzCustomImpactManager.GetInstance().PushOut(this.gameObject, vHitFaceNormal * 0.005f);
        }

        if (other.gameObject.CompareTag(m_sGroundName))
        {
            var center = this.gameObject.transform.position;
            var hitPos = other.ClosestPointOnBounds(center);
            this.gameObject.transform.position = new Vector3( center.x, hitPos.y, center.z);
        }
    }   
    
};

/*
 * Static helpers that move and orient SCVs, build positions in a local frame, hit-test skill
 * shapes on the XZ plane, and raycast for role colliders. The frame helpers use the horizontal
 * perpendicular (fwd.z, 0, -fwd.x) as their x axis, world up as y and the given forward as z. The
 * hit tests pad each shape by bodyRange plus radius and ignore height. The raycasts turn hit
 * collider names back into the integer ids that SCV.BindCollider writes.
 */
using System.Collections.Generic;
using UnityEngine;
using Zero.TelnoLio.Game;

namespace MMO.SC
{
    public static class SCVUtil
    {
        /// <summary>
        /// 朝forward方向delta
        /// </summary>
        public static void TranslateDir(SCV self, float delta)
        {
            // The step is scaled by dir, which the dir setter keeps at unit length, so delta is a
            // distance.
            self.pos += self.dir * delta;
        }

        /// <summary>
        /// 朝某一点delta
        /// </summary>
        public static bool TranslatePos(SCV self, Vector3 pos, float delta)
        {
            float l = Vector3.Distance(self.pos, pos);
            // Facing is set before moving. When self is already at the point, the vector is zero
            // and the old facing is kept.
            self.dir = pos - self.pos;
            // Returns true once the point is reached, and a step that would overshoot snaps onto
            // it. For example, with 1.5 left and delta 2, the SCV lands exactly on the point.
            if (delta >= l)
            {
                self.pos = pos;
                return true;
            }

            // A Lerp by delta/l moves exactly delta. For example, 10 away with delta 2 moves 2
            // units.
            self.pos = Vector3.Lerp(self.pos, pos, delta / l);
            return false;
        }

        /// <summary>
        /// 朝某个目标delta
        /// </summary>
        public static bool TranslateSCV(SCV self, SCV target, float delta)
        {
            return TranslatePos(self, target.pos, delta);
        }

        /// <summary>
        /// 旋转某个角度
        /// </summary>
        public static void RotateByAngle(SCV self, SCV reference, float angle)
        {
            // The reference's facing is rotated by angle degrees around world up.
            self.dir = Quaternion.AngleAxis(angle, Vector3.up) * reference.dir;
        }

        /// <summary>
        /// 参数表示:self的dir方向上从reference.pos的offset
        /// </summary>
        /// <param name="reference">参考</param>
        /// <param name="offset">偏移 X表示向左, Y表示向上, Z表示向前</param>
        public static void OffsetByRDir(SCV self, SCV reference, Vector3 offset)
        {
            Vector3 fwd = reference.dir;
            // For fwd (0,0,1) this gives (1,0,0).
            Vector3 left = new Vector3(fwd.z, 0, -fwd.x);
            self.pos = reference.pos + offset.x * left + offset.y * Vector3.up + offset.z * fwd;
        }

        /// <summary>
        /// 参数表示:self的dir方向上从reference.pos的offset
        /// </summary>
        /// <param name="reference">参考</param>
        /// <param name="offset">偏移 X表示向左, Y表示向上, Z表示向前</param>
        public static void OffsetBySDir(SCV self, SCV reference, Vector3 offset)
        {
            // This works like OffsetByRDir, but the frame comes from self's facing while the
            // origin is still reference.pos.
            Vector3 fwd = self.dir;
            Vector3 left = new Vector3(fwd.z, 0, -fwd.x);
            self.pos = reference.pos + offset.x * left + offset.y * Vector3.up + offset.z * fwd;
        }

        /// <summary>
        /// 参数表示:面向targetPos方向结合参考Pos获得自己的dir与pos
        /// </summary>
        /// <param name="reference">参考</param>
        /// <param name="offset">偏移 X表示向左, Y表示向上, Z表示向前</param>
        public static void OffsetByTarget(SCV self, SCV reference, Vector3 targetPos, Vector3 offset)
        {
            self.dir = targetPos - reference.pos;
            Vector3 left = new Vector3(self.dir.z, 0, -self.dir.x);
            // This uses self.dir after the setter has normalized it, so offset.z is in world
            // units. If targetPos equals reference.pos, the old facing is used.
            self.pos = reference.pos + offset.x * left + offset.y * Vector3.up + offset.z * self.dir;
        }

        /// <summary>
        /// 参数表示:以某矢量为forward
        /// </summary>
        /// <param name="site">基点</param>
        /// <param name="forward">偏移起点</param>
        /// <param name="offset">偏移 X表示向左, Y表示向上, Z表示向前</param>
        /// <param name="angle">偏移后旋转的角度</param>
        /// <param name="pos">输出坐标</param>
        /// <param name="dir">输出方向</param>
        public static void OffsetByVec(Vector3 site, Vector3 forward, Vector3 offset, float angle, out Vector3 pos, out Vector3 dir)
        {
            // forward is not normalized here, so offsets scale with its length.
            Vector3 left = new Vector3(forward.z, 0, -forward.x);
            pos = site + offset.x * left + offset.y * Vector3.up + offset.z * forward;
            // The returned dir is forward turned by angle degrees about world up; pos does not use
            // angle.
            dir = Quaternion.AngleAxis(angle, Vector3.up) * forward;
        }
        public static void OffsetByVec_SCVPos_SCVDir(SCV caster, Vector3 offset, float angle, out Vector3 pos, out Vector3 dir)
        {
            OffsetByVec(caster.pos, caster.dir, offset, angle, out pos, out dir);
        }
        public static void OffsetByVec_SCVPos_Dir(SCV caster, Vector3 forward, Vector3 offset, float angle, out Vector3 pos, out Vector3 dir)
        {
            OffsetByVec(caster.pos, forward, offset, angle, out pos, out dir);
        }
        public static void OffsetByVec_Pos_SCVDir(SCV caster, Vector3 site, Vector3 offset, float angle, out Vector3 pos, out Vector3 dir)
        {
            OffsetByVec(site, caster.dir, offset, angle, out pos, out dir);
        }
        public static void OffsetByVec_Pos_Dir(Vector3 site, Vector3 forward, Vector3 offset, float angle, out Vector3 pos, out Vector3 dir)
        {
            OffsetByVec(site, forward, offset, angle, out pos, out dir);
        }

        /// <summary>
        /// 单位就是Pos
        /// </summary>
        /// <param name="range">技能范围(千万不要包括body部分-Height)</param>
        public static bool InRange(SCV scv, Vector3 center, float range, float bodyRange, float radius)
        {
            //以XZ轴为判断依据
            Vector2 v = new Vector2(scv.pos.x - center.x, scv.pos.z - center.z);
            // The XZ distance is compared against range padded by bodyRange and radius. For
            // example, range 3, bodyRange 0.5 and radius 0.5 accept distances up to 4.
            return v.magnitude <= range + bodyRange + radius;
        }

        /// <summary>
        /// 单位就是Pos
        /// </summary>
        /// <param name="range">技能范围(千万不要包括body部分-Height)</param>
        public static bool InRing(SCV scv, Vector3 center, float range1, float range2, float bodyRange, float radius)
        {
            //以XZ轴为判断依据
            float mag = new Vector2(scv.pos.x - center.x, scv.pos.z - center.z).magnitude;
            // A point is inside when its distance lies between range2 shrunk by the padding and
            // range1 grown by it. Here range2 acts as the inner radius and range1 as the outer.
            return range2 - bodyRange - radius <= mag && mag <= range1 + bodyRange + radius;
        }

        /// <summary>
        /// 单位就是Pos
        /// 暂定为传入中心点到战士脚步的距离, 其他都是自己根据中心点的预先偏移处理
        /// </summary>
        /// <param name="scv">战士</param>
        /// <param name="center">中心点</param>
        /// <param name="dir">正方向</param>
        /// <param name="range">技能范围</param>
        /// <param name="width">宽度</param>
        /// <param name="bodyRange">身体范围</param>
        /// <param name="radius">角色半径</param>
        public static bool InCross(SCV scv, Vector3 center, Vector3 dir, float range, float width, float bodyRange, float radius)
        {
            Vector3 zAxis = dir;
            zAxis.y = 0;
            zAxis = zAxis.normalized;

            Vector3 scvDir = scv.pos - center;
            scvDir.y = 0;

            // Because zAxis is unit length and scvDir is flat, these are the distance along the
            // axis and the perpendicular distance from it.
            float aProjL = Mathf.Abs(Vector3.Dot(scvDir, zAxis));
            float bProjL = Vector3.Cross(scvDir, zAxis).magnitude;

            range += bodyRange + radius;
            // The cross is two bars centered on center, one along dir and one across it, each
            // reaching range and half as wide as width. For example, range 5, width 2, bodyRange 0
            // and radius 0.5 give 5.5 and 1.5, so a point 4 ahead and 1 aside is inside.
            width = width * 0.5f + bodyRange + radius;

            //技能中心可以作为矩形中心
            return (aProjL <= range && bProjL <= width) || (aProjL <= width && bProjL <= range);
        }

        /// <summary>
        /// 单位就是Pos
        /// 暂定为传入术士的矩形中心点pos
        /// </summary>
        /// <param name="scv">战士</param>
        /// <param name="center">中心点</param>
        /// <param name="dir">正方向</param>
        /// <param name="range">技能范围</param>
        /// <param name="width">宽度</param>
        /// <param name="bodyRange">身体范围</param>
        /// <param name="radius">角色半径</param>
        public static bool InRect(SCV scv, Vector3 center, Vector3 dir, float range, float width, float bodyRange, float radius)
        {
            Vector3 zAxis = dir;
            zAxis.y = 0;
            zAxis = zAxis.normalized;

            //将矩形中心调整至radius方向
            center -= zAxis * radius * 0.5f;

            Vector3 scvDir = scv.pos - center;
            scvDir.y = 0;

            float aProjL = Vector3.Dot(scvDir, zAxis);
            // Points behind the shifted center are outside.
            if (aProjL < 0) return false;
            float bProjL = Vector3.Cross(scvDir, zAxis).magnitude;

            // The rectangle starts at the shifted center and runs forward. Its half width grows by
            // bodyRange and half the radius, and its length by bodyRange and the full radius.
            return (bProjL <= 0.5f * width + bodyRange + radius * 0.5f && aProjL <= range + bodyRange + radius);
        }

        /// <summary>
        /// 暂定为传入术士的扇形中心点pos
        /// </summary>
        public static bool InSector(SCV scv, Vector3 center, Vector3 dir, float range, float angle, float bodyRange, float radius)
        {
            //在XZ面上取投影来计算
            dir.y = 0;
            Vector3 fwd = dir.normalized;
            center -= fwd * radius * 0.5f;
            Vector3 pos = scv.pos - center;
            pos.y = 0;

            float mag = pos.magnitude;
            // A point exactly at the apex counts as inside, which also avoids dividing by zero
            // below.
            if (mag == 0) return true;

            float dis = Vector3.Dot(pos, fwd);
            if (dis < 0) return false;
            // The clamp keeps the Acos argument at most 1 against rounding.
            if (dis > mag) dis = mag;

            float target = Mathf.Acos(dis / mag);
            // angle is the full sector width in degrees; half of it in radians bounds each side of
            // fwd.
            angle = angle * Mathf.Deg2Rad * 0.5f;
            if (target <= angle)
                return mag <= range + bodyRange + radius;
            // Outside the wedge, a point is accepted if its distance from the nearer edge line is
            // within bodyRange and its reach along that edge is within the padded range. For
            // example, in a 90 degree sector, a point 50 degrees off at distance 4 is sin(5°)*4 ≈
            // 0.35 from the edge.
            return (Mathf.Sin(target - angle) * mag <= bodyRange) && (Mathf.Cos(target - angle) * mag <= range + bodyRange + radius);
        }

        /// <summary>
        /// 射线
        /// </summary>
        public static int[] RayCast(Vector2 mousePosition)
        {
            if (Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(mousePosition);
                return RayCastRay(ray);
            }
            // Without a main camera the result is an empty array.
            return new int[0];
        }

        /// <summary>
        /// 射线
        /// </summary>
        public static int[] RayCastWorld(Vector3 position)
        {
            // The ray is cast straight down from 100 units above position, so colliders higher
            // than that are not hit.
            return RayCastRay(new Ray(position + Vector3.up * 100, Vector3.down));
        }

        public static int[] RayCastRay(Ray ray)
        {
            List<int> instanceIDs = new List<int>();

            // Only colliders on the LayerType.Layer_Role_L layer count, and the results of
            // RaycastAll are not ordered by distance.
            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, 1 << LayerType.Layer_Role_L);
            for (int i = hits.Length - 1; i >= 0; i--)
            {
                int result = 0;
                // Collider names that are not integers are skipped.
                if (int.TryParse(hits[i].collider.name, out result) == true)
                {
                    instanceIDs.Add(result);
                }
            }

            return instanceIDs.ToArray();
        }

        public static string FormatNum(double num)
        {
            // The "N" format uses the current culture's group separator and two decimals. For
            // example, 1234.5 gives 1,234.50 under an English culture.
            return string.Format("{0:N}", num);
        }
    }
}

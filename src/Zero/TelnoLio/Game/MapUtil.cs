/*
 * Keeps static per-scene caches, keyed by scene name, of root GameObjects, Animators, legacy
 * Animations and TrailRenderers, and drives scene switching and animation state from them.
 * InitScene fills every cache once for a loaded scene, or InitSceneRootGos and InitScenePurely
 * fill only the root list. SetSceneActiveState, SetAnimState, SetTrailState and ClickAnim return
 * false or do nothing for a scene missing from those caches, so an init call must come first.
 * Beyond the caches, the class also finds objects by path, toggles a bloom component on the scene
 * camera, and holds matrix math for screen-to-ground picking and world-to-screen projection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Zero.TelnoLio.UI;
using UnityEngine.AI;

namespace Zero.TelnoLio.Game{
    public static class MapUtil{
        private static Dictionary<string, List<Animator>> _sceneAnimator = new Dictionary<string, List<Animator>>();
        private static Dictionary<string, List<Animation>> _sceneAnimation = new Dictionary<string, List<Animation>>();
        private static Dictionary<string, List<TrailRenderer>> _sceneTrails = new Dictionary<string, List<TrailRenderer>>();
        private static Dictionary<string, GameObject[]> _sceneGos =new Dictionary<string, GameObject[]>();
        /// <summary>
        /// Holds only the Animators whose controller has the ShowAnimation state on layer 0;
        /// ClickAnim fires triggers on these.
        /// </summary>
        private static Dictionary<string, List<Animator>> _roleAnimator = new Dictionary<string, List<Animator>>();

        public static string UGameStartScene_Name;
        public static string ShowEffect_Path;
        public static string ShowEffect_Path0;
        /// <summary>
        /// Used both as a state name for a hash lookup and as a trigger name in SetAnimState.
        /// </summary>
        public static string IdleName = "idle";
        /// <summary>
        /// Its hash marks show-capable animators. ClickAnimation, by contrast, is used as a trigger
        /// name.
        /// </summary>
        public static string ShowAnimation;
        public static string ClickAnimation;

        /// <summary>
        /// Clears all five caches, after which InitScene can run again for any scene.
        /// </summary>
        public static void ClearData(){
            _sceneAnimator.Clear();
            _sceneAnimation.Clear();
            _sceneTrails.Clear();
            _sceneGos.Clear();
            _roleAnimator.Clear();
        }

        /// <summary>
        /// Each child of every root named Obstacles stays active only if its name is in walls. For
        /// example, walls ["W1"] with children W1 and W2 leaves W1 on and W2 off. A carving time of
        /// 0 makes each obstacle carve the NavMesh as soon as it stops moving.
        /// </summary>
        public static void SetWalls(List<string> walls){
            Scene scene = SceneManager.GetActiveScene();
            GameObject[] objs = scene.GetRootGameObjects();
            string parentName = "Obstacles";
            for (int j = 0; j < objs.Length; j++) {
                GameObject parent = objs[j];
                if (parent.name != parentName) {
                    continue;
                }
                int cnt = parent.transform.childCount;
                for (int i = 0; i < cnt; i++) {
                    Transform child = parent.transform.GetChild(i);
                    NavMeshObstacle navMO = child.GetComponent<NavMeshObstacle>();
                    navMO.carvingTimeToStationary = 0;
                    string childName = child.name;
                    bool activeState = false;
                    for (int k = 0; k < walls.Count; k++) {
                        if (walls[k] == childName) {
                            activeState = true;
                            break;
                        }
                    }
                    child.gameObject.SetActive(activeState);
                }
            }
        }

        /// <summary>
        /// Returns the longest clip with the given name across all Animators under the object. If
        /// no object is found, it returns float.Epsilon. If no clip matches, it returns
        /// float.MinValue. As a side effect, each Animator that has clips is switched to
        /// AlwaysAnimate.
        /// </summary>
        public static float GetAnimatorClipLen(string sceneName, string goPath, string animationName){
            GameObject go = GetGoByPath(goPath, sceneName);
            if (go == null){
                return float.Epsilon;
            }

            Animator[] anims = go.GetComponentsInChildren<Animator>();
            float maxLen = float.MinValue;
            for (int i = 0; i < anims.Length; i++){
                RuntimeAnimatorController animController = anims[i].runtimeAnimatorController;
                if (animController != null){                    
                    if (animController.animationClips != null){
                        anims[i].cullingMode = AnimatorCullingMode.AlwaysAnimate;
                        for (int j = 0; j < animController.animationClips.Length; j++){
                            if (animController.animationClips[j].name == animationName){
                                maxLen = Mathf.Max(maxLen,animController.animationClips[j].length);
                            }
                        }                        
                    }
                }               
            }            
            return maxLen;
        }

        /// <summary>
        /// 获取GameObject动画时长，包括Animator和Animation的动画
        /// </summary>
        public static float GetGoAnimLen(GameObject go){
            // Each Animator adds up all of its controller's clips, so clips of 1.0 and 2.5 count
            // as 3.5. Each Animation adds only its default clip. The result is the largest of
            // these values, or 0 if there are none. Only components on active objects are found.
            Animator[] anims = go.GetComponentsInChildren<Animator>();
            Animation[] animations = go.GetComponentsInChildren<Animation>();

            float dMax = 0;
            
            for (int i = 0,n = anims.Length; i < n; ++i){
                if (anims[i].runtimeAnimatorController != null){
                    anims[i].cullingMode = AnimatorCullingMode.AlwaysAnimate;
                    float da = 0;
                    AnimationClip[] clips = anims[i].runtimeAnimatorController.animationClips;
                    for (int iClip = 0, nClip = clips.Length; iClip<nClip; ++iClip){
                        da += clips[iClip].length;
                    }                    
                    dMax = System.Math.Max(dMax, da);
                }
            }
            
            for (int i = 0; i < animations.Length; ++i){
                Animation animation = animations[i];
                if (animation.clip != null){
                    dMax = System.Math.Max(dMax, animation.clip.length);
                }
            }
            
            return dMax;
        }

        public static void ResetCamera(GameObject go){
            Camera[] cams= go.GetComponentsInChildren<Camera>();
            for (int i = 0, n= cams.Length; i < n; i++){
                // The mask is a bit OR of 1 << layer index, so every child camera renders exactly
                // these three LayerType layers and nothing else.
                cams[i].cullingMask = (1 << LayerType.Layer_Default_L) | (1 << LayerType.Layer_Map_L) | (1 << LayerType.Layer_T4M_L);
            }
        }

        /// <summary>
        /// Removes only the root-object cache. The animator, animation and trail entries stay, so
        /// InitScene still refuses this scene, while InitSceneRootGos or InitScenePurely can refill
        /// the roots.
        /// </summary>
        public static void ClearSceneGosData(string sceneName){
            if (string.IsNullOrEmpty(sceneName) || !_sceneGos.ContainsKey(sceneName)){
                return;
            }
            _sceneGos.Remove(sceneName);
        }

        /// <summary>
        /// Overwrites the cached roots even if they are already present, and changes no active
        /// state.
        /// </summary>
        public static bool InitScenePurely(string sceneName){
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded){
                return false;
            }
            
            _sceneGos[sceneName] = scene.GetRootGameObjects();
            return true;
        }

        /// <summary>
        /// Works only the first time for a scene. It then makes the scene active when initState is
        /// true and sets every root to initState.
        /// </summary>
        public static bool InitSceneRootGos(string sceneName, bool initState){
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded){
                return false;
            }
            if (_sceneGos.ContainsKey(sceneName)){                
                return false;
            }

            _sceneGos[sceneName] = scene.GetRootGameObjects();
            SetSceneActiveState_withoutAni(sceneName, initState,true);
            return true;
        }

        public static bool InitScene(string sceneName,bool initState, bool initShowAnim){
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded){
                return false;
            }
            // Any existing entry means the scene was already initialised, so a second call returns
            // false rather than adding duplicate components.
            if (_sceneAnimator.ContainsKey(sceneName) || _sceneAnimation.ContainsKey(sceneName) || _sceneTrails.ContainsKey(sceneName) || _sceneGos.ContainsKey(sceneName)){                
                return false;
            }

            List<Animator> animators = new List<Animator>();
            _sceneAnimator[sceneName] = animators;
            List<Animation> animations = new List<Animation>();
            _sceneAnimation[sceneName] = animations;
            List<TrailRenderer> trailRenderers = new List<TrailRenderer>();
            _sceneTrails[sceneName] = trailRenderers;

            _sceneGos[sceneName] = scene.GetRootGameObjects();
            // The role list may already exist and is reused. It is not cleared, unlike the other
            // three caches created above.
            if (!_roleAnimator.ContainsKey(sceneName)) {
                _roleAnimator.Add(sceneName, new List<Animator>());
            }
            int showAnimationHash = Animator.StringToHash(ShowAnimation);            
            for (int i = 0; i < _sceneGos[sceneName].Length; i++){
                // The default GetComponentsInChildren skips inactive objects, so components under
                // objects inactive at this point are never cached. Collection runs before
                // SetRootGosState below, so turning roots off with initState false does not hide
                // anything from the scan.
                Animator[] goAnimators = _sceneGos[sceneName][i].GetComponentsInChildren<Animator>();
                if (goAnimators != null && goAnimators.Length > 0){
                    animators.AddRange(goAnimators);
                    for (int j = 0; j < goAnimators.Length; j++)
                    {
                        if (goAnimators[j].runtimeAnimatorController != null && goAnimators[j].HasState(0, showAnimationHash))
                        {
                            _roleAnimator[sceneName].Add(goAnimators[j]);
                        }
                    }
                }
                Animation[] goAnimations = _sceneGos[sceneName][i].GetComponentsInChildren<Animation>();
                if (goAnimations != null && goAnimations.Length > 0){
                    animations.AddRange(goAnimations);
                }
                TrailRenderer[] trails = _sceneGos[sceneName][i].GetComponentsInChildren<TrailRenderer>();
                if (trails!= null && trails.Length > 0){
                    trailRenderers.AddRange(trails);
                }
            }

            SetRootGosState(sceneName, initState);

            return true;
        }

        /// <summary>
        /// Fires the ClickAnimation trigger only on cached role animators whose objects are active
        /// in the hierarchy.
        /// </summary>
        public static void ClickAnim(string sceneName){

            if (!_roleAnimator.ContainsKey(sceneName)) return;
            for (int i = 0; i < _roleAnimator[sceneName].Count; i++){
                Animator animator = _roleAnimator[sceneName][i];
                if (animator.gameObject.activeInHierarchy)
                {
                    animator.SetTrigger(ClickAnimation);
                }                
            }            
        }

        /// <summary>
        /// True leaves trails untouched. False clears the points already laid down by every cached
        /// trail. Both return true once the scene is cached.
        /// </summary>
        public static bool SetTrailState(string sceneName, bool showTrail){
            if (!_sceneTrails.ContainsKey(sceneName)){              
                return false;
            }
            for (int i = 0; i < _sceneTrails[sceneName].Count; i++){
                if (!showTrail)
                _sceneTrails[sceneName][i].Clear();
            }
            return true;
        }

        /// <summary>
        /// Needs all three component caches, which only InitScene builds. showAnim reaches only
        /// SetTrailState; the animator and animation handling below is the same for either value.
        /// </summary>
        public static bool SetAnimState(string sceneName, bool showAnim){

            if (!_sceneAnimator.ContainsKey(sceneName) || !_sceneAnimation.ContainsKey(sceneName) || !_sceneTrails.ContainsKey(sceneName)){            
                return false;
            }            

            SetTrailState(sceneName, showAnim);
            for (int i = 0; i < _sceneAnimator[sceneName].Count; i++){
                // Disabled animators and animators without a controller are skipped, because state
                // queries on them have nothing to work with.
                if (!_sceneAnimator[sceneName][i].isActiveAndEnabled || _sceneAnimator[sceneName][i].runtimeAnimatorController==null) continue;

                AnimatorStateInfo asi = _sceneAnimator[sceneName][i].GetCurrentAnimatorStateInfo(0);
                
                int showAnimationHash = Animator.StringToHash(ShowAnimation);
                int idleHash = Animator.StringToHash(IdleName);
                // The order of preference is as follows: restart the show state from its
                // beginning, else fire the idle trigger, else jump the current state to its end
                // (normalized time 1).
                if (_sceneAnimator[sceneName][i].HasState(0, showAnimationHash))
                {
                    _sceneAnimator[sceneName][i].Play(showAnimationHash, 0, 0);
                }
                else if(_sceneAnimator[sceneName][i].HasState(0, idleHash))
                {
                    _sceneAnimator[sceneName][i].SetTrigger(IdleName);
                }
                else {
                    _sceneAnimator[sceneName][i].Play(asi.fullPathHash, 0, 1);
                }
            }

            for (int i = 0; i < _sceneAnimation[sceneName].Count; i++){
                if (_sceneAnimation[sceneName][i].clip != null) {
                    string animationName = _sceneAnimation[sceneName][i].clip.name;
                    // Setting normalizedTime to 1 puts each legacy Animation's default clip at its
                    // final frame.
                    _sceneAnimation[sceneName][i][animationName].normalizedTime = 1;
                }
            }         

            return true;
        }

        /// <summary>
        /// Sets every cached root of the scene to state, or returns false if the roots were never
        /// cached.
        /// </summary>
        public static bool SetRootGosState(string sceneName, bool state) {
            if (!_sceneGos.ContainsKey(sceneName)) {                
                return false;
            }

            for (int i = 0; i < _sceneGos[sceneName].Length; i++){
                _sceneGos[sceneName][i].SetActive(state);
            }
            return true;
        }

        /// <summary>
        /// Only an activating call changes the active scene. Deactivating leaves the current active
        /// scene as it is. With setRootGos, the result is false when the roots are not cached.
        /// </summary>
        public static bool SetSceneActiveState_withoutAni(string sceneName,bool state,bool setRootGos=true) {
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded){                
                return false;
            }
            if(state)
                SceneManager.SetActiveScene(scene);
            if(setRootGos)
                return SetRootGosState(sceneName, state);
            return true;
        }

        public static bool SetSceneActiveState(string sceneName,bool state, bool showAnim)
        {
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded){                
                return false;
            }
            // Requires the InitScene caches, apart from trails. SetAnimState below also needs
            // trails and quietly returns false without them.
            if (!_sceneAnimator.ContainsKey(sceneName) || !_sceneAnimation.ContainsKey(sceneName) || !_sceneGos.ContainsKey(sceneName)){                         
                return false;
            }

            SetRootGosState(sceneName, state);
            // When a scene is shown without its intro, SetAnimState snaps animations to their rest
            // or end state and clears trails.
            if (state && !showAnim) {
                SetAnimState(sceneName, showAnim);
            }
            
            if (state){                
                // The active scene must be set before the effect paths are toggled, because
                // GetGoByPath with no scene name searches the active scene.
                SceneManager.SetActiveScene(scene);   
                SetGoActiveState(ShowEffect_Path, showAnim);
                SetGoActiveState(ShowEffect_Path0, showAnim);
            }

            return true;
        }

        /// <summary>
        /// A path with no slash names a root object, and "A/B/C" finds root A and then
        /// Transform.Find("B/C") beneath it. Each root named A is tried in turn until one has the
        /// child. A null or empty sceneName means the active scene.
        /// </summary>
        public static GameObject GetGoByPath(string path, string sceneName = null){
            Scene scene= string.IsNullOrEmpty(sceneName) ? SceneManager.GetActiveScene() : SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded){
                return null;
            }
            if (string.IsNullOrEmpty(path)){
                return null;
            }
            bool isParent = true;
            string goName;
            if (path.IndexOf('/') != -1){
                isParent = false;
                goName = path.Substring(0, path.IndexOf('/'));
                path = path.Substring(path.IndexOf('/') + 1);
            }
            else {
                goName = path;
            }
            GameObject[] objs = scene.GetRootGameObjects();
            for (int i = 0; i < objs.Length; i++) {
                GameObject parent = objs[i];
                if (parent.name != goName) {
                    continue;
                }               


                if (isParent){                    
                    return parent;
                }
                else {                    
                    Transform child = parent.transform.Find(path);
                    if (child != null) {
                        return child.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 从当前激活的场景中查找对象并设置激活状态，通过路径z1/z2/z3或只有z1进行寻找。
        /// </summary>
        public static bool SetGoActiveState(string path, bool state=false){
            if (string.IsNullOrEmpty(path)){
                return false;
            }
            
            // Fails with false when the path is empty or nothing matches. The default state hides
            // the object.
            GameObject go= GetGoByPath(path);
            if (go == null){
                return false;
            }

            go.SetActive(state);
            return true;
        }

        /// <summary>
        /// 获取go的激活状态，通过路径z1/z2/z3或只有z1进行寻找。
        /// </summary>
        public static bool GetGoActiveState(string path){
            GameObject go= GetGoByPath(path);
            if (go == null){
                return false;
            }

            // Reports activeInHierarchy, so an object under an inactive parent reads false, just
            // like a missing one.
            return go.activeInHierarchy;
        }

        public static void SetUGameStartActive(){
            // Makes the start scene active without touching its root objects.
            SetSceneActiveState_withoutAni(UGameStartScene_Name, true,false);
        }

        /// <summary>
        /// Checks each root in order: first the root itself by type name, then its active children
        /// using the type that UGUITools resolves. The first hit wins, and the method returns the
        /// root or the child holding the component.
        /// </summary>
        public static GameObject GetGoHasCom(string comType){
            if (string.IsNullOrEmpty(comType)){
                return null;
            }
            Scene scene = SceneManager.GetActiveScene();
            if (!scene.IsValid() || !scene.isLoaded){
                return null;
            }
            GameObject[] objs = scene.GetRootGameObjects();
            for (int i = 0; i < objs.Length; i++) {
                GameObject go = objs[i];
                Component com = go.GetComponent(comType);
                if (com != null) {
                    return go;
                }
                System.Type type = UGUITools.GetTypeFromAssembly(comType);
                com = go.GetComponentInChildren(type);
                if (com != null)
                {
                    return com.gameObject;
                }
            }
            
            return null;
        }

        private static GameObject GetCamGo(){
            // The scene camera is taken to be the first object GetGoHasCom finds with a Camera.
            return GetGoHasCom("Camera");
        }

        /// <summary>
        /// When no camera object is found, nothing happens. True adds the bloom component if it is
        /// missing and copies every parameter on each call. False removes the component
        /// immediately.
        /// </summary>
        public static void SetCameraState(bool state, float renderTextureResolutoinFactor = 0.25f, float threshold=2f, float softKnee=0, float radius=7,float intensity=1,bool highQuality=false, bool antiFlicker=false){
            GameObject go= GetCamGo();
            if (go != null){
                if (state){
                    RFX4_DistortionAndBloom com = go.GetComponent<RFX4_DistortionAndBloom>();
                    if (com == null) com = go.AddComponent<RFX4_DistortionAndBloom>();

                    com.RenderTextureResolutoinFactor = renderTextureResolutoinFactor;
                    com.Threshold = threshold;
                    com.SoftKnee = softKnee;
                    com.Radius = radius;
                    com.Intensity = intensity;
                    com.HighQuality = highQuality;
                    com.AntiFlicker = antiFlicker;
                }
                else {
                    RFX4_DistortionAndBloom com = go.GetComponent<RFX4_DistortionAndBloom>();
                    if (com)
                    {
                        GameObject.DestroyImmediate(com);
                    }
                }                
            }
        }

        /// <summary>
        /// The bloom counts as on exactly when the component is present on the camera object.
        /// </summary>
        public static bool GetCameraState(){
            GameObject go= GetCamGo();
            if (go != null){
                RFX4_DistortionAndBloom com = go.GetComponent<RFX4_DistortionAndBloom>();
                return (com != null);
            }
            return false;
        }

        public static bool RayFromMatrix4x4(Matrix4x4 cameraToWorld, float fov, float x, float y, int screenW, int screenH, out Vector3 groundPos)
        {
            // With screenH 600, y = 0 becomes 600 here and gives Py ≈ -tan(fov/2), the lower edge
            // of the view. The two flips together keep y = 0 at the bottom.
            y = screenH - y;//屏幕坐标。y为从下到上。
            //计算屏幕宽高比。
            float aspectRatio = (float)screenW / screenH;
            // tan(fov/2) is the half-height of the image plane at distance 1. For example, fov 60
            // gives about 0.577.
            float SinTan = Mathf.Tan(Mathf.Deg2Rad * fov * 0.5f);
            //计算NDC。去掉了1像素误差。
            float Px = (2 * ((x + 0.5f) / screenW) - 1) * SinTan * aspectRatio;
            float Py = (1 - 2 * ((y + 0.5f) / screenH)) * SinTan;

            Vector3 rayOrigin = Vector3.zero;
            Vector3 localPos = cameraToWorld.MultiplyPoint(rayOrigin);
            // Camera space looks down negative z, so z = -1 is the image-plane point the ray
            // passes through.
            Vector3 worldTargetPos =  cameraToWorld.MultiplyPoint(new Vector3(Px, Py, -1));
            Vector3 dir = worldTargetPos - localPos;
            dir.Normalize();
            Ray ray = new Ray(localPos, dir);
            groundPos =Vector3.zero;
            RaycastHit hitInfo;
            // Only colliders on the walkable layer are hit, at unlimited range. A miss reports
            // false with groundPos set to zero.
            if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity,1<<LayerType.Layer_Walkable_L)) {
                groundPos = hitInfo.point;
                return true;
            }
            else {
                groundPos = Vector3.zero;
                return false;
            }
        }

        /// <summary>
        /// MultiplyPoint divides by w, giving NDC in -1..1, which is then scaled to pixels with the
        /// origin at the bottom left. For example, NDC (0, 0) at the default 512 by 512 gives (256,
        /// 256).
        /// </summary>
        public static Vector2 OnScreenPos(Matrix4x4 worldToCamera, Matrix4x4 projection, Vector3 scenePos, int screenW = 512, int screenH = 512)
        {
            //计算相机的封闭矩阵
            Matrix4x4 p = projection * worldToCamera;
            //投影坐标转NDC坐标
            Vector3 p1 = p.MultiplyPoint(scenePos);
            //NDC坐标转屏幕坐标
            float x1 = (p1.x * 0.5f + 0.5f) * screenW;
            float y1 = (p1.y * 0.5f + 0.5f) * screenH;
            return new Vector2(x1, y1);
        }

        public static Quaternion QuaternionFromMatrix(Matrix4x4 m)
        {
            // Each component's magnitude comes from the diagonal, and Max(0, …) keeps rounding
            // from taking a square root of a negative number. For the identity matrix, w = sqrt(4)
            // / 2 = 1 and x, y and z are 0.
            Quaternion q = new Quaternion {w = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] + m[1, 1] + m[2, 2])) / 2};
            q.x = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] - m[1, 1] - m[2, 2])) / 2;
            q.y = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] + m[1, 1] - m[2, 2])) / 2;
            q.z = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] - m[1, 1] + m[2, 2])) / 2;
            // The signs of x, y and z come from the off-diagonal differences; w stays positive.
            q.x *= Mathf.Sign(q.x * (m[2, 1] - m[1, 2]));
            q.y *= Mathf.Sign(q.y * (m[0, 2] - m[2, 0]));
            q.z *= Mathf.Sign(q.z * (m[1, 0] - m[0, 1]));
            return q;
        }

        public static Vector3 EulerAnglesFromMatrix(Matrix4x4 m)
        {
            // The angles come from Quaternion.eulerAngles, in degrees.
            return ( QuaternionFromMatrix(m)).eulerAngles;
        }
    }
}

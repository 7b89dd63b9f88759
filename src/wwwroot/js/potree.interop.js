import * as THREE from '../lib/three.module.js';
self.three = THREE;
await import('../lib/potree.js');
const { Potree } = self.potree;

export function create() {
  const potree = new Potree(), groups = new Set();
  let header, settings;
  // Reads the header at each request, also for clouds loaded before.
  const request = (url, init) => fetch(url, header ? { ...init, headers: { ...init?.headers, Authorization: header } } : init);
  const cloudsOf = group => group.children.filter(child => child.pcoGeometry);
  const clouds = () => [...groups].flatMap(cloudsOf);
  const remove = cloud => { cloud.removeFromParent(); cloud.dispose(); };
  const apply = cloud => {
    if (!settings) return;
    Object.assign(cloud.material, { size: settings.pointCloudSize, rgbBrightness: settings.brightness, pointSizeType: settings.pointSizeType, shape: settings.pointShape });
    cloud.minNodePixelSize = settings.minNodeSize;
  };
  return {
    clouds,
    createPointCloudGroup() {
      const group = new THREE.Group(), updater = new THREE.Points();
      // An empty renderable, so that three.js calls onBeforeRender before every frame.
      updater.frustumCulled = false;
      updater.onBeforeRender = (renderer, scene, camera) => potree.updatePointClouds(cloudsOf(group), camera, renderer);
      group.add(updater);
      group.disposePointClouds = () => cloudsOf(group).forEach(remove);
      groups.add(group);
      return group;
    },
    async loadPointCloud(group, path, filename, uniqueName) {
      const cloud = await potree.loadPointCloud(filename, url => path.replace(/\/?$/, '/') + url, request);
      cloud.name = uniqueName;
      apply(cloud);
      group.add(cloud);
    },
    unloadPointCloud: (group, uniqueName) => cloudsOf(group).filter(cloud => cloud.name === uniqueName).forEach(remove),
    setCustomAuthorizationHeader: value => header = value,
    setPointCloudViewerSettings(value) {
      settings = value;
      potree.pointBudget = value.pointCloudLimit;
      clouds().forEach(apply);
    },
    pickPoint(renderer, camera, x, y) {
      const canvas = renderer.domElement, raycaster = new THREE.Raycaster();
      raycaster.setFromCamera(new THREE.Vector2(x / canvas.clientWidth * 2 - 1, 1 - y / canvas.clientHeight * 2), camera);
      const pick = Potree.pick(clouds(), renderer, camera, raycaster.ray);
      return pick && { position: pick.position, normal: pick.normal };
    },
  };
}

import * as THREE from '../lib/three.module.js';
self.three = THREE;
await import('../lib/potree.js');
const { ClipMode } = self.potree;

// A box centred on (x, y, z), its extents along X, Y and Z.
function box(x, y, z, width, depth, height) {
  const matrix = new THREE.Matrix4().makeScale(width, depth, height).setPosition(x, y, z);
  return { box: new THREE.Box3().setFromCenterAndSize(new THREE.Vector3(x, y, z), new THREE.Vector3(width, depth, height)), matrix, inverse: matrix.clone().invert() };
}

function setClip(scene, mode, boxes) {
  scene.traverse(object => object.pcoGeometry && Object.assign(object.material, { clipMode: mode }).setClipBoxes(boxes));
}

export function create(potree) {
  return {
    clipVolume: (scene, ...volume) => setClip(scene, ClipMode.CLIP_OUTSIDE, [box(...volume)]),
    clearClip: scene => setClip(scene, ClipMode.DISABLED, []),
    exportVolume(renderer, ...volume) {
      const bounds = box(...volume).box, point = new THREE.Vector3(), lines = [];
      potree.clouds().forEach(cloud => cloud.traverse(node => {
        const positions = node.isPoints && node.geometry.attributes.position;
        for (let i = 0; positions && i < positions.count; i++) {
          point.fromBufferAttribute(positions, i).applyMatrix4(node.matrixWorld);
          if (bounds.containsPoint(point)) lines.push(`${point.x},${point.y},${point.z}\n`);
        }
      }));
      Object.assign(document.createElement('a'), { href: URL.createObjectURL(new Blob(lines, { type: 'text/csv' })), download: 'points.csv' }).click();
    },
  };
}

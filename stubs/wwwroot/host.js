// Stand-in for the host's part of ThreeCS over the real three; the camera looks at x, y in [0, 10], z = 0 from +Z.
import * as THREE from '/_content/PNextThreeLoader/lib/three.module.js';

export function start(canvas) {
  const renderer = new THREE.WebGLRenderer({ canvas, preserveDrawingBuffer: true });
  const scene = new THREE.Scene();
  const camera = new THREE.PerspectiveCamera(60, canvas.width / canvas.height, 0.1, 100);
  camera.position.set(5, 5, 12);
  renderer.setAnimationLoop(() => renderer.render(scene, camera));
  return [renderer, scene, camera].map(DotNet.createJSObjectReference);
}

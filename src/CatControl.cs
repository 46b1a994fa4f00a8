using UnityEngine;
using System.Collections;

public class CatControl : MonoBehaviour {
	private CatAction _action;
	private Animator _animator;

	public bool useBasePosition = true;
	private float delayCount;
	private float touchDelayCount;
	private Vector3 _gotoPosition;
	private bool _movement;
	private MovementFinished _movementFinishEvent;
	private MovementFinished _followedCaughtEvent;

	private float delayCatFollowingUpdatePos;
	private bool _following;
	private GameObject _followingObject;

	private bool _randomJumps;
	private Vector3 basePosition;
	private float maximumDistance;

	void Start () {
		_action = CatAction.idlestand4;
		_animator = GetComponent<Animator>();
		delayCount = MainConsts.CAT_BORING;
		touchDelayCount = MainConsts.CAT_TOUCH;
		_movement = false;
		_movementFinishEvent = null;
		_followedCaughtEvent = null;
		_followingObject = null;
		_following = false;
		PlayIdle();
	}

	void Update () {
		touchDelayCount-=Time.deltaTime;
		if (touchDelayCount<0) touchDelayCount=0;
		if (_action == CatAction.idlestand4 || _action == CatAction.idlesit) {
			delayCount-=Time.deltaTime;
			if (delayCount<0) {
				float distance = Vector3.Distance(basePosition, transform.position);
				// The walk back sets the action to walk, so this idle block is skipped until the
				// cat arrives; delayCount is not reset here.
				if (useBasePosition && distance>maximumDistance && !_movement) {
					gotoPoint(basePosition, false, new MovementFinished(backMovementEnd));
				} else { 
					PlayIdle();
					delayCount = MainConsts.CAT_BORING;
				}
			}
		}

		if (_movement && _action == CatAction.walk) {
			float step = MainConsts.CAT_WALK_SPEED * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, _gotoPosition, step);
		}
		if (_movement && _action == CatAction.run) {
			float step = MainConsts.CAT_RUN_SPEED * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, _gotoPosition, step);
		}
		if (_movement && (_action == CatAction.run || _action == CatAction.walk)) {
			// MoveTowards lands exactly on the target, so this near-zero threshold is reached.
			if (Vector3.Distance(transform.position, _gotoPosition)<0.00001F) {
				_movement = false;
				setAction(CatAction.idlestand4);
				if (_movementFinishEvent!=null) {
					_movementFinishEvent();
					_movementFinishEvent = null;
				}
			}
		} else if (_action != CatAction.idlesit) {
			if (_movementFinishEvent!=null) {
				_movementFinishEvent();
				_movementFinishEvent = null;
			}
		}
		
		if (_following) {
			if (_followingObject == null) {
				dontFollow();
			} else {
				delayCatFollowingUpdatePos -= Time.deltaTime;
				if (delayCatFollowingUpdatePos<0) {
					if (_action==CatAction.run || _action==CatAction.walk) {
						// A one-in-three chance per update, and only when both horizontal offsets
						// are smaller than the height gap, i.e. the target is roughly overhead.
						if (_randomJumps && Random.value<0.33) {
							float distanceLimit = Mathf.Abs(_followingObject.transform.position.y-transform.position.y);
							if (Mathf.Abs(_followingObject.transform.position.x-transform.position.x)<distanceLimit && Mathf.Abs(_followingObject.transform.position.z-transform.position.z)<distanceLimit ) {
								_movement = false; 
								setAction(CatAction.play);
							}
						}
						// Once in play, the check above needs run or walk, so the chase stops
						// being re-aimed.
						if (_action!=CatAction.play) {
							Vector3 position = _followingObject.transform.position;
							// The chase keeps the cat's own height.
							position.y = transform.position.y;
							gotoPoint(position, true, null);
							delayCatFollowingUpdatePos = MainConsts.CAT_FOLLOWING_UPDATE_ROTATION;
						}
					}
				}
				// This uses the full 3D distance, so the catch registers only when the target is
				// at the cat's height.
				if (Vector3.Distance(transform.position, _followingObject.transform.position)<0.00001F) {
					_following = false;
					_followingObject = null;
					setAction(CatAction.idlestand4);
					if (_followedCaughtEvent!=null) {
						_followedCaughtEvent();
					}
				}
			}
		}
	}
	
	public void Follow(GameObject followMe, MovementFinished fce, bool randomJumps) {
		delayCatFollowingUpdatePos = MainConsts.CAT_FOLLOWING_UPDATE_ROTATION;
		_following = true;
		_followingObject = followMe;
		_followedCaughtEvent = fce;
		_randomJumps = randomJumps;
		setAction(CatAction.run);
	}
	
	public void dontFollow() {
		_following = false;
		_followingObject = null;
		_movement = false;
		setAction(CatAction.idlestand4);
	}
	
	private void backMovementEnd () {
		transform.LookAt(GameObject.Find("Main Camera").transform);
	}
	
	public void locateCat(Vector3 pos, Vector3 lookAtPoint) {
		transform.position = pos;
		transform.LookAt(lookAtPoint);
	}
	
	public void onTouch() {
		if (touchDelayCount<=0) {
			touchDelayCount = MainConsts.CAT_TOUCH;
			// Also pushes back the next idle variation, so the cry is not cut off at once.
			delayCount = MainConsts.CAT_TOUCH;
			PlayCry();
		}
	}
	
	public void gotoPoint(Vector3 vect, bool run, MovementFinished finishEvent) {
		if (run) {
			setAction(CatAction.run);
		} else {
			setAction(CatAction.walk);
		}
		_gotoPosition = vect;
		Vector3 relativePos = _gotoPosition - transform.position;
		Quaternion rotation = Quaternion.LookRotation(relativePos);
		transform.rotation = rotation;
		_movement = true;
		_movementFinishEvent = finishEvent;
	}
	
	public void setAction(CatAction act) {
		// Repeating the current action is ignored so its animation is not restarted.
		if (act!=_action) {
			// The string forms of StopCoroutine and StartCoroutine must match; stopping by name
			// only affects coroutines started by name.
			StopCoroutine("playAction");
			StartCoroutine("playAction", act);
		}
	}
	
	public void PlayCry() {
		if (_action==CatAction.idlesit) {
			_animator.CrossFade("B_cry", 0.1F);
		} else {
			_animator.CrossFade("A_cry", 0.1F);
			// Set directly, without a coroutine.
			_action = CatAction.idlestand4;
		}
		crySound();
	}
	
	private void crySound() {
		AudioSource audio = GetComponent<AudioSource>();
		if (audio!=null && !audio.isPlaying)
			audio.Play(22050);
	}
	
	private IEnumerator playAction(CatAction act) {
		if (_animator==null)_animator = GetComponent<Animator>();
		// Leaving the sitting pose takes a one-second transition first. Meanwhile _action still
		// reports idlesit.
		if (_action==CatAction.idlesit) {
			_animator.Play("AtoBrev");
			yield return new WaitForSeconds (1F);
		} else if (act == CatAction.idlesit && _action!=CatAction.idlelie && _action!=CatAction.idlestand2) {
			_animator.Play("AtoB");
			yield return new WaitForSeconds (1F);
		}
		
		// Assigned before the animation starts, so PlayIdle below sees the new action.
		_action = act;
		switch(act) {
		case CatAction.jump:
			_animator.CrossFade("A_jump_all", 0.3F);
			break;
		case CatAction.nail_pole:
			_animator.CrossFade("A_nail_pole_start", 0.3F);
			break;
		case CatAction.play:
			_animator.CrossFade("A_play", 0.3F);
			break;
		case CatAction.run:
			_animator.CrossFade("A_run", 0.3F);
			break;
		case CatAction.walk:
			_animator.CrossFade("A_trot", 0.3F);
			break;
		case CatAction.eat:
			_animator.CrossFade("A_eat", 0.3F);
			break;
		default:
			PlayIdle();
			break;
		}
	}
	
	private void PlayIdle() {
		if (_action == CatAction.idlestand4) {
			// Standing: 10% cry, 10% hold jump, 10% sit down, 70% plain idle.
			float rnd = Random.value;
			if (rnd<0.1) {
				_animator.CrossFade("A_cry", 0.3F);
				crySound();
			} else if (rnd<0.2) {
				_animator.CrossFade("A_jump_hold", 0.3F);
			} else if (rnd<0.3) {
				setAction (CatAction.idlesit);
			} else { 
				_animator.CrossFade("A_idle", 0.3F);
			}
		} else if (_action == CatAction.idlesit) { 
			// Sitting: 20% wash, 5% cry, 15% stand up, 60% plain idle.
			float rnd = Random.value;
			if (rnd<0.2) {
				_animator.CrossFade("B_wash", 0.3F);
			} else if (rnd<0.25) {
				_animator.CrossFade("B_cry", 0.3F);
				crySound();
			} else if (rnd<0.4) {
				setAction (CatAction.idlestand4);
			} else { 
				_animator.CrossFade("B_idle", 0.3F);
			}
		} else if (_action == CatAction.idlelie) {
			_animator.CrossFade("C_idle", 0.3F);
		} else if (_action == CatAction.idlestand2) {
			_animator.CrossFade("D_idle", 0.3F);
		}
	}
	
	public CatAction getAction() {
		return _action;
	}
	
	public bool isIdle() {
		return (_action == CatAction.idlelie || _action == CatAction.idlesit || _action == CatAction.idlestand2 || _action == CatAction.idlestand4);
	}

	public void setBasePosition(Vector3 bp, float maxDist) {
		basePosition = bp;
		maximumDistance = maxDist;
	}
}

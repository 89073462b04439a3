/*
 * Drives the login panel: it wires the login button, moves focus between fields with Tab, and lets
 * Enter submit. Submitting shows a "Loading..." message, starts the loader animation, passes the
 * typed name and password to SFSConnect's login request and plays a sound. The loader, the panel's
 * enabled state and the close-button background are switched by callers through the public and
 * internal toggles. Start must run before Update, since Update reads the event system cached
 * there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;

namespace Aptitude {
public class LoginController : MonoBehaviour {

	public Signup singupPanel;	
	public InputField nameInput;
	public InputField passInput;
	public Button loginButton;
	public Text loginErrorTxt;
	public Image signalBG;
	public Text signalStatusMsg;
	public Sprite offlineSprite;
	public Sprite onlineSprite;
	public Image clsBtnHolderBg;
	Animator animator;
	public GameObject loader;
	EventSystem system;

	public Toggle rememberMe;

	void Start () {
		system = EventSystem.current;
		// The animator comes from the loader object, so PlayLoaderAnim and StopLoaderAnim show and
		// hide the loader through animator.gameObject.
		animator = loader.GetComponent <Animator>();

		system.SetSelectedGameObject(nameInput.gameObject, new BaseEventData(system));
		loginButton.onClick.AddListener (OnLoginButtonClick);
	}




	void Update () {

		if (Input.GetKeyDown (KeyCode.Tab))
        {
            if (system.currentSelectedGameObject)
            {
                // Tab follows the down-navigation of the selected control; the selected object is
                // expected to carry a Selectable.
                Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

                if (next != null)
                {
                    InputField inputfield = next.GetComponent<InputField>();
                    if (inputfield != null) inputfield.OnPointerClick(new PointerEventData(system));  //if its an input field, also set the text caret

                    system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
                }
                else
                {
                    Debug.Log("next nagivation element not found");
                    // At the end of the navigation chain, focus goes back to the name field
                    // through OnEnable instead of wrapping.
                    OnEnable();
                }
            }
        }

		// Enter takes the same path as the button, and only while the button is usable. With the button
		// selected, the event system's submit clicks it, so Update leaves that press to it.
		if(loginButton.interactable && system.currentSelectedGameObject != loginButton.gameObject && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter")))
			OnLoginButtonClick ();
	}

	void OnEnable()
	{
		nameInput.Select();
		nameInput.ActivateInputField();
	}

	public void OnSignUp()
	{
		UIManager.Instance.signupPanel.SetActive (true);
	}

	public void EnableBtnHolderBg(bool enable)
	{
		clsBtnHolderBg.gameObject.SetActive (enable);
	}

	public void PlayLoaderAnim()
	{
		animator.gameObject.SetActive (true);
		// A zero transition time jumps straight into the named state without blending.
		animator.CrossFade ("loadersmall", 0f);
	}

	public void StopLoaderAnim()
	{
		animator.gameObject.SetActive (false);
	}

	public void OnLoginButtonClick()
	{
		loginErrorTxt.text = "Loading...";
		// The loader started here stays visible until a caller runs StopLoaderAnim.
		PlayLoaderAnim ();
		SFSConnect.Instance.SendLoginRequest (nameInput.text, passInput.text);

		AudioManager.Instance.PlayEffects(AudioManager.Effects.LOGIN_SOUND);
	}

	internal void EnableLoginUI(bool enable)
	{
		// The object is activated even when enable is false, so the panel stays visible with its
		// inputs and button greyed out.
		this.gameObject.SetActive (true);
		nameInput.interactable = enable;
		passInput.interactable = enable;
		loginButton.interactable = enable;

		nameInput.Select();
		nameInput.ActivateInputField();
	}

}

}

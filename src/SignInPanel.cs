/*
 * Holds the email, password and password-confirmation input fields of a sign-in form.
 */
using TMPro;
using UnityEngine;

public class SignInPanel : MonoBehaviour
{
	public TMP_InputField emailBox;
	public TMP_InputField passwordBox;
	public TMP_InputField passwordConfirmBox;
}

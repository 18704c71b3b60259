/*
 * Holds one validation result: a pass flag, a message and an optional GameObject, which the
 * two-argument constructor leaves null.
 */
using UnityEngine;

public class ValidationInfo {
    public bool isValid;
    public string validationMsg;
    
    public GameObject gameObject;

    public ValidationInfo(bool isValid, string validationMsg) {
        this.isValid = isValid;
        this.validationMsg = validationMsg;
        gameObject = null;
    }

    public ValidationInfo(bool isValid, string validationMsg, GameObject gameObject) {
        this.isValid = isValid;
        this.validationMsg = validationMsg;
        this.gameObject = gameObject;
    }
}

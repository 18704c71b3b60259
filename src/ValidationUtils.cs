/*
 * Validate finds every IValidation component under a GameObject, inactive ones included, and
 * passes each result on. AreThereNullFields uses reflection to list instance fields marked NotNull
 * whose value is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class ValidationUtils {
    
    public static void Validate(GameObject instance) {
        List<IValidation> validatableComponents = instance.GetComponentsInChildren<Component>(true).OfType<IValidation>().ToList<IValidation>();
        foreach (var component in validatableComponents) {
            ValidationErrorEditorFeedback(component.Validate());
        } 
        validatableComponents.Clear();
    }
    
    private static void ValidationErrorEditorFeedback(ValidationInfo info) {
    }

    /// <summary>
    /// Adds one tab-led line per null field, naming the field and the type, and returns true if any
    /// was found; otherwise the message stays empty.
    /// </summary>
    public static bool AreThereNullFields(object obj, out string validateMsg) {
        validateMsg = string.Empty;
        bool foundNullFields = false;
        Type type = obj.GetType();
        foreach (FieldInfo field in GetFields(type)) {
            if (IsNull(field, obj)) {
                string err = $"\t[ {field.Name} ]  in [ {type.Name} ] is null\n";
                validateMsg += err;
                foundNullFields = true;
            }
        }

        return foundNullFields;
    }

    /// <summary>
    /// Takes public and non-public instance fields carrying NotNull. With these flags, private
    /// fields declared in base classes are not returned.
    /// </summary>
    private static List<FieldInfo> GetFields(Type type) {
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        var filter = new Func<FieldInfo, bool>(field => field.GetCustomAttributes(typeof(NotNullAttribute), true).Any());
        return type.GetFields(flags).ToList().Where(filter).ToList();
    }

    private static bool IsNull(FieldInfo fieldInfo, object obj) {
        return fieldInfo.GetValue(obj).IsNull();
    }
}

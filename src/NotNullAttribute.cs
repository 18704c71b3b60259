/*
 * Marks fields that ValidationUtils.AreThereNullFields reports when they hold null.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class NotNullAttribute : Attribute {
}

/*
 * Wraps an IntegerField so its value stays within MinValue and MaxValue and changes are reported
 * through ValueChange. Each edit hands changeAction to ChangeDebounce.Run, along with a DummyClass
 * on a GameObject that is created only when needed. That action clamps the value and reports it.
 * The GameObject is destroyed when the field leaves its panel.
 */
using Helpers;
using System;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class IntegerInputElement
    {
        public Action<int> ValueChange { get; set; }
        private IntegerField IntegerField { get; set; }

        public int MinValue { get; set; } = int.MinValue;
        public int MaxValue { get; set; } = int.MaxValue;

        private Debounce ChangeDebounce { get; set; } = new Debounce();

        private GameObject gameObject;

        public IntegerInputElement(VisualElement container, IntegerField integerField = null)
        {
            IntegerField = integerField ?? new IntegerField();
            IntegerField.AddToClassList("change-name-text-input");
            Action changeAction =  () =>
            {
                // Assigning through the setter clamps the value, and ValueChange is then raised
                // here after the debounce.
                Value = Mathf.Clamp(Value, MinValue, MaxValue);
                ValueChange?.Invoke(Value);
            };

            IntegerField.RegisterValueChangedCallback(_ =>
            {
                // Unity treats a destroyed object as null, so a new GameObject is created if the
                // field is edited again after detaching.
                if(gameObject == null)
                {
                    gameObject = new GameObject();
                }
                var dummyClass = gameObject.GetComponent<DummyClass>();
                if (dummyClass == null) dummyClass = gameObject.AddComponent<DummyClass>();
                ChangeDebounce.Run(changeAction, 1f, dummyClass);
            });

            IntegerField.RegisterCallback<DetachFromPanelEvent>(_ =>
            {
                GameObject.Destroy(gameObject);
            });

            if (integerField == null)
            {
                container.Add(IntegerField);
            }
        }

        public int Value { 
            get => IntegerField.value;
            set { 
                IntegerField.value = Mathf.Clamp(value, MinValue, MaxValue);
                // Reports at once only when clamping changed the requested number, for example 15
                // with MaxValue 10.
                if (IntegerField.value != value) ValueChange?.Invoke(Value);
            }
        }

        public void SetValueWithoutNotify(int value)
        {
            // Skips both the change callback and clamping.
            IntegerField.SetValueWithoutNotify(value);
        }

        public void AddToClassList(string className)
        {
            IntegerField.AddToClassList(className);
        }

        public bool IsReadOnly { get => IntegerField.isReadOnly; set => IntegerField.isReadOnly = value;  }
    }
}

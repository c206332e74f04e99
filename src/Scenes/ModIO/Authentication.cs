/*
 * Runs a two-step mod.io e-mail sign-in on a cloned panel. The send-code button requests a
 * security code for the typed address. On success it reveals the code field and the submit button;
 * on failure it shows an error and hides them again. The submit button sends the typed code and
 * invokes Auth only when the code is accepted.
 */
using System;
using ExtUI;
using Helpers;
using ModIO;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.ModIO
{
    public class Authentication
    {
        private enum Elements
        {
            Email,
            SecurityCode,
        }

        private readonly Func<string, string> translate = item => "Authentication".GetPhrase(item).LineBreaks();

        private VisualTreeAsset _templatePrefab;
        private static string Template => "ModIO/authentication";
        private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        public Action Auth { get; set; }

        private InputLineElement EmailElement { get; set; }
        private InputLineElement CodeElement { get; set; }

        public Authentication(VisualElement root, VisualElement container)
        {
            TemplateContainer panel = TemplatePrefab.CloneTree();
            VisualElement lines = panel.Q<VisualElement>("authentication-lines");
            EmailElement = new InputLineElement(lines, translate($"{Elements.Email}"));
            CodeElement = new InputLineElement(lines, translate($"{Elements.SecurityCode}"));
            // Hidden until a code has been requested successfully.
            CodeElement.EnableInClassList("hide__display", true);

            Button submitButton = panel.Q<Button>("SubmitCodeButton");
            // Async lambdas on an Action event run as async void, so the updates after each await
            // happen once the request completes.
            panel.Q<Button>("SendCodeButton").clicked += async () =>
            {
                Result result = await ModIOUnityAsync.RequestAuthenticationEmail(EmailElement.Value);
                // Success passes null as the message, and failure passes a fixed English message.
                EmailElement.SetError($"{Elements.Email}", result.Succeeded() ? null : "Enter a valid e-mail address");
                CodeElement.EnableInClassList("hide__display", !result.Succeeded());
                submitButton.EnableInClassList("hide__display", !result.Succeeded());
            };
            submitButton.clicked += async () =>
            {
                Result result = await ModIOUnityAsync.SubmitEmailSecurityCode(CodeElement.Value);
                CodeElement.SetError($"{Elements.SecurityCode}", result.Succeeded() ? null : "The security code is wrong");
                if (result.Succeeded()) Auth?.Invoke();
            };

            panel.TranslateUIToolkitText();
            container.Add(panel);
        }
    }
}

/*
 * Builds the AR catalogue scene on one manager object that also carries the home page, secondary
 * page and cover manager components. The manager gets PAGE_CONTAINE_NUMBER tiles, and the
 * secondary page gets the column title, the pager and the Back and User buttons. Tiles, flip
 * buttons and menu items respond to clicks; the User button and the pager bar respond to gaze
 * enter, exit and hover. SceneRoot gets only the RING buttons, with no 2D types.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static HRPlayer.Start.Build;

namespace HRPlayer.Start
{
    internal static partial class Scenes
    {
        // The AR catalogue: six tiles, the column title, the pager (buttons, or the hover bar with AR on) and the Back and User buttons.
        static void ARMode()
        {
            var manager = SceneRoot<ARModeSceneManager>("AR Mode Manager", RING);
            manager.gameObject.AddComponent<ARModeHomePage>();
            var page = manager.gameObject.AddComponent<ARModeSecondaryPage>();
            manager.gameObject.AddComponent<ARModeCoverManager>();
            var root = manager.transform;
            manager.showPlanes = new List<ARModeShowPlane>();
            // Tiles are numbered from 1, so the loop includes the constant itself. The tiles are
            // named Show Plane 1 onward and added to showPlanes in that order; a constant of 0
            // leaves the list empty.
            for (int i = 1; i <= ARModeSceneManager.PAGE_CONTAINE_NUMBER; i++)
                manager.showPlanes.Add(ShowPlane(i, root));
            page.columnTitle = Add<TextMesh>("Column Title", root, false);
            page.pageManager = Pager(root);

            var back = Add<ARModeFunctionButtonBack>("Back", root);
            // Back's container is a separate child created with the false argument. The click sits
            // on the Image that FunctionButton creates inside it, not on the container.
            FunctionButton(back, Obj("Back Button", back.transform, false));
            Clickable(back.button.gameObject, back.OnClick);
            var user = Add<ARModeFunctionButtonUser>("User", root);
            FunctionButton(user, user.gameObject);
            // Below the gaze, under the pager: the gaze entering it fans the menu out, leaving it folds it in.
            user.transform.localPosition = new Vector3(0, -3, 10);
            Collider(user.button.gameObject, Vector3.zero, new Vector3(1, 1, 0.1f));
            // This trigger is added directly instead of through Clickable, so the User image gets
            // enter and exit but no click. Its 1 by 1 collider is what the gaze hits.
            var trigger = user.button.gameObject.AddComponent<HREventTrigger>();
            trigger.onEnter.AddListener(_ => user.Enter());
            trigger.onExit.AddListener(_ => user.Exit());
            user.buttonContainer = Obj("User Menu", user.transform).transform;
            Clickable(Image("Local Files", user.buttonContainer).gameObject, user.LocalFile);
            Clickable(Image("Favourites", user.buttonContainer).gameObject, user.Favorite);
            Clickable(Image("History", user.buttonContainer).gameObject, user.History);
            foreach (Transform item in user.buttonContainer)
                item.localScale = Vector3.zero;   // folded until the gaze enters the button
            page.functoinButtons = new List<ARModeFunctionButton> { back, user };
        }

        static void FunctionButton(ARModeFunctionButton button, GameObject container)
        {
            button.container = container;
            // Image and icon names come from the component's GameObject name, so Back gives Back
            // Image and Back Icon. The icon is nested under the image.
            button.button = Image(button.name + " Image", container.transform);
            button.icon = Image(button.name + " Icon", button.button.transform);
            button.normal = Color.white;
            button.highlight = Color.yellow;
        }

        // A media tile: its title, cover, hover highlight and play icon, and its file state (update mark, progress).
        static ARModeShowPlane ShowPlane(int index, Transform parent)
        {
            var plane = Add<ARModeShowPlane>("Show Plane " + index, parent);
            // The tile container is created with the false argument. An Image added to it carries
            // the click, enter and exit, which all go to the plane.
            plane.container = Obj("Tile " + index, plane.transform, false);
            plane.button = plane.container.AddComponent<Image>();
            var tile = plane.container.transform;
            var trigger = Clickable(tile.gameObject, plane.OnClick);
            trigger.onEnter.AddListener(_ => plane.Enter());
            trigger.onExit.AddListener(_ => plane.Exit());
            plane.title = Text("Title", tile);
            plane.icon = Image("Cover", tile);
            plane.highlight = Obj("Highlight", tile, false);
            plane.playIcon = Obj("Play Icon", tile, false);
            plane.playIconLabel = Text("Play Label", plane.playIcon.transform);
            // The file state UI is its own component on the tile. Its Loading, Update Mark and
            // Progress images are children of State, each created with the false argument.
            var ui = Add<ARModeShowPlaneUIController>("File State", tile);
            ui.container = Obj("State", ui.transform);
            ui.rotateUI = Image("Loading", ui.container.transform, false).transform;
            ui.updateMark = Image("Update Mark", ui.container.transform, false).gameObject;
            ui.progressUI = Image("Progress", ui.container.transform, false);
            plane.uiController = ui;
            return plane;
        }

        // The pager: Pre and Next buttons (AR off), or the hover bar whose dot, pulled towards an end by the pressed gaze and held, flips the page (AR on).
        static ARModePageManager Pager(Transform parent)
        {
            var pager = Add<ARModePageManager>("Pager", parent);
            // Both pager modes share one container created with the false argument: Flip Buttons
            // holds Pre and Next, Virtual Flip holds the bar.
            pager.container = Obj("Pager Container", pager.transform, false);
            var container = pager.container.transform;
            pager.flipContainer = Obj("Flip Buttons", container);
            pager.flipPreButtonIMG = FlipButton("Pre Page", pager.flipContainer.transform, pager.PrePage, out pager.flipPreHightlight);
            pager.flipNextButtonIMG = FlipButton("Next Page", pager.flipContainer.transform, pager.NextPage, out pager.flipNextHightlight);
            pager.virtualContainer = Obj("Virtual Flip", container);
            pager.progressbar = Progressbar("Flip Bar", pager.virtualContainer.transform);
            // Level ahead of the gaze, its ends 2 to the left and right of the dot's rest in the middle.
            pager.transform.localPosition = new Vector3(0, 0, 10);
            pager.progressbar.endpoint1.localPosition = new Vector3(-2, 0, 0);
            pager.progressbar.endpoint2.localPosition = new Vector3(2, 0, 0);
            // The 4 by 0.5 collider is centred on the bar and covers x from -2 to 2, exactly
            // endpoint1 to endpoint2.
            Collider(pager.progressbar.gameObject, Vector3.zero, new Vector3(4, 0.5f, 0.1f));
            Image("ICON", pager.progressbar.dot).gameObject.AddComponent<Outline>();
            // Dot moves reported by progressEvent go to VirtualFlipChange, and hover data goes to
            // the bar's own OnHover. The empty click leaves this trigger for gaze enter, exit and
            // hover only.
            pager.progressbar.progressEvent.AddListener(pager.VirtualFlipChange);
            var trigger = Clickable(pager.progressbar.gameObject, _ => { });
            trigger.onEnter.AddListener(_ => pager.OnFocusFlipButton());
            trigger.onExit.AddListener(_ => pager.OnReleaseFlipButton());
            trigger.onHover.AddListener(pager.progressbar.OnHover);
            return pager;
        }

        static Image FlipButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, out HighlightImage highlight)
        {
            var image = Image(name, parent);
            // The highlight recolours the button's own Image: white normally, yellow between the
            // trigger's enter and exit.
            highlight = image.gameObject.AddComponent<HighlightImage>();
            highlight.highlightTarget = image;
            highlight.normalColor = Color.white;
            highlight.highlightColor = Color.yellow;
            var trigger = Clickable(image.gameObject, onClick);
            trigger.onEnter.AddListener(highlight.OnPointerEnter);
            trigger.onExit.AddListener(highlight.OnPointerExit);
            return image;
        }
    }
}

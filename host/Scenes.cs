/*
 * Builds every scene and reusable prefab in code with the Ui helpers. RegisterAll makes the error
 * prefab, registers one builder per scene name with Player, and then makes the remaining prefabs,
 * which the builders read from static fields. Each builder creates a canvas, adds the scene's
 * controller, creates named children and assigns them to the controller's fields, either directly
 * or through Set by field name. It also wires buttons to controller methods. The names matter,
 * because Game finds, types into and clicks objects by these names. Shared helpers such as Menu,
 * Popup, Indicator, Swipes, WinScreen and Completion give several scenes the same structure.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Ui;

namespace Host
{
    /// <summary>Builds each scene with the objects its scripts use, named and wired as the scene file holds them.</summary>
    public static class Scenes
    {
        /// <summary>
        /// ScanScene reads this base address when it is built, so a change only reaches scan scenes
        /// built afterwards. Game.Start can replace it before any scene is loaded.
        /// </summary>
        public static string ocrAddress = "http://127.0.0.1:8090";
        /// <summary>
        /// These prefab fields stay null until RegisterAll has run, and the scene builders read
        /// them when they run.
        /// </summary>
        static GameObject errorPrefab, titlePagePrefab, partnerLogoPrefab, confettiPrefab, codePrefab, phonePrefab, addressPrefab;
        static GameObject prizeCellPrefab, headerPrefab, prizeModalPrefab, ticketCountPrefab, raffleCellPrefab, answerPrefab;

        public static void RegisterAll()
        {
            // The error prefab is made before any scene registration. The other prefabs are made
            // later in this method, which still finishes before Game.Start restarts on the main
            // scene.
            errorPrefab = Player.MakePrefab(ErrorPanel);
            Player.RegisterScene(MAppConstants.SCENE_MAIN, MainScene);
            Player.RegisterScene(MAppConstants.SCENE_ONBOARDING, OnboardingScene);
            Player.RegisterScene(MAppConstants.SCENE_CAMERA, CameraScene);
            Player.RegisterScene(MAppConstants.SCENE_TERMS, TermsScene);
            Player.RegisterScene(MAppConstants.SCENE_INFO, InfoScene);
            Player.RegisterScene(MAppConstants.SCENE_SCAN, ScanScene);
            Player.RegisterScene(MAppConstants.SCENE_SPIN, SpinScene);
            Player.RegisterScene(MAppConstants.SCENE_WIN, WinScene);
            Player.RegisterScene(MAppConstants.SCENE_PRIZES, PrizesScene);
            Player.RegisterScene(MAppConstants.SCENE_TICKETS, TicketsScene);
            Player.RegisterScene(MAppConstants.SCENE_QUIZ, QuizScene);
            Player.RegisterScene("test", TestScene);
            answerPrefab = Player.MakePrefab(QuizAnswer);
            // The ticket count cell's only child is its ticketCount label.
            ticketCountPrefab = Player.MakePrefab(() => { var c = Add<TicketCountCell>("ticketCountCell", null); c.ticketCount = Label("ticketCount", c.transform); return c.gameObject; });
            raffleCellPrefab = Player.MakePrefab(RaffleCell);
            prizeCellPrefab = Player.MakePrefab(PrizeCell);
            // The table header prefab is a node holding one title label.
            headerPrefab = Player.MakePrefab(() => { var h = Add<TableHeader>("tableHeader", null); h.title = Label("headerTitle", h.transform); return h.gameObject; });
            prizeModalPrefab = Player.MakePrefab(PrizeModal);
            codePrefab = Player.MakePrefab(CodeScreen);
            phonePrefab = Player.MakePrefab(PhoneScreen);
            addressPrefab = Player.MakePrefab(AddressScreen);
            // Confetti is a bare named node, which the spin scene hands to WheelStateControl.
            confettiPrefab = Player.MakePrefab(() => Node("confetti"));
            titlePagePrefab = Player.MakePrefab(TitlePage);
            // The partner logo prefab is just a button, and Menu stores its Button component as
            // the partner prefab.
            partnerLogoPrefab = Player.MakePrefab(() => Button("partnerLogo", null).gameObject);
        }

        static GameObject ErrorPanel()
        {
            // PushHandler and RedeemCodePanel both use the panel made here. Its close button calls
            // the panel's own Close.
            var panel = Panel<DynamicErrorPanel>("errorPanel", null);
            panel.headline = Label("errorHeadline", panel.transform);
            panel.body = Label("errorBody", panel.transform);
            Button("closeError", panel.transform, panel.Close, "Luk");
            return panel.gameObject;
        }

        static void MainScene()
        {
            var canvas = Canvas();
            var app = Node("MApp");
            var mApp = app.AddComponent<MApp>();
            app.AddComponent<PushHandler>().errorPrefab = errorPrefab;
            app.AddComponent<PushNotificationsIOS>();
            var wait = Add<WaitScreen>("waitScreen", canvas.transform);
            wait.title = Label("waitTitle", wait.transform, "Vent venligst");
            wait.body = Label("waitBody", wait.transform);
            // The retry button gets two listeners: wait.tryAgain through the Button helper, then
            // mApp.retry added on the next line.
            wait.button = Button("retry", wait.transform, wait.tryAgain, "Prøv igen").gameObject;
            wait.button.GetComponent<Button>().onClick.AddListener(mApp.retry);
            mApp.waitScreen = wait;
        }
    
        static SlideIndexIndicator Indicator(string name, Transform parent, int pages)
        {
            // Dot count equals the page count, and the active and passive dots use the named
            // sprites.
            var indicator = Add<SlideIndexIndicator>(name, parent);
            indicator.numberOfIndicators = pages;
            indicator.iconActive = Sprite("dotActive");
            indicator.iconPassive = Sprite("dotPassive");
            return indicator;
        }

        static SwipeDetector Swipes(string name, Transform parent)
        {
            // The three events are created before the detector is returned, so callers can add
            // listeners at once.
            var swipes = Add<SwipeDetector>(name, parent);
            swipes.onSwipeStart = new SwipeDetector.UpdateEvent();
            swipes.onUpdate = new SwipeDetector.UpdateEvent();
            swipes.onSwipeEnd = new SwipeDetector.SwipeEvent();
            return swipes;
        }

        static void OnboardingScene()
        {
            var canvas = Canvas();
            var control = Add<OnboardingSceneControl>("onboarding", canvas.transform);
            // Slides slide1 to slide4 are added in order, so slides[1] is slide2 and slides[3] is
            // slide4.
            for (int i = 1; i <= 4; i++)
            {
                var slide = Panel<Panel>("slide" + i, canvas.transform);
                Label("slideText" + i, slide.transform, "Trin " + i);
                control.slides.Add(slide.gameObject);
            }
            // The rotation animation sits on the second slide and turns slideIcon, with an end
            // value of 360.
            var icon = Node("slideIcon", control.slides[1].transform);
            var rotate = control.slides[1].AddComponent<UIAnimationRotate>();
            rotate.target = icon;
            rotate.endPos = 360f;
            // Only the last slide has the done button that calls Complete; skip jumps there
            // through SkipToLastSlide.
            Button("done", control.slides[3].transform, control.Complete, "Kom i gang");
            control.slideIndexIndicator = Indicator("slideIndicator", canvas.transform, 4).gameObject;
            control.skip = Button("skip", canvas.transform, control.SkipToLastSlide, "Spring over").gameObject;
            var swipes = Swipes("swipes", canvas.transform);
            swipes.onSwipeStart.AddListener(control.onSwipeStart);
            swipes.onUpdate.AddListener(control.onSwipeUpdate);
            swipes.onSwipeEnd.AddListener(control.onSwipeEnd);
        }
    
        static GameObject TitlePage()
        {
            var page = Node("titlePage");
            // The page is screen-wide and 600 high, the same size as the titlePages pager in
            // CameraScene.
            Size(page, Screen.width, 600);
            var titlePage = page.AddComponent<TitlePage>();
            // The TitlePage fields are filled through Set, by field name.
            Set(titlePage, "smallTitle", Label("smallTitle", page.transform));
            Set(titlePage, "bigTitle", Label("bigTitle", page.transform));
            Set(titlePage, "image", Add<Image>("titleImage", page.transform));
            return page;
        }

        static MainMenu Menu(Transform parent)
        {
            var menu = Add<MainMenu>("mainMenu", parent);
            menu.prizesCount = Label("prizesCount", menu.transform);
            menu.ticketsCount = Label("ticketsCount", menu.transform);
            return menu;
        }

        static PartnerModal PartnerModal(Transform parent)
        {
            // The contents node holds the logo, texts and both buttons, while background sits
            // beside it as a direct child of the modal.
            var modal = Panel<PartnerModal>("partnerModal", parent, false);
            var contents = Node("partnerContents", modal.transform);
            Set(modal, "background", Node("partnerBackground", modal.transform));
            Set(modal, "contents", contents);
            Set(modal, "logo", Add<Image>("partnerModalLogo", contents.transform));
            Set(modal, "title", Label("partnerTitle", contents.transform));
            Set(modal, "expiration", Label("partnerExpiration", contents.transform));
            Set(modal, "description", Label("partnerDescription", contents.transform));
            // readMore and closeModal get no click handler here; the modal reaches them only
            // through the fields set by name.
            Set(modal, "readMoreButton", Button("readMore", contents.transform, null, "Læs mere"));
            Set(modal, "closeButton", Button("closeModal", contents.transform, null, "Luk"));
            return modal;
        }

        static void CameraScene()
        {
            var canvas = Canvas();
            var root = canvas.transform;
            var control = Add<CameraSceneController>("cameraScene", root);
            control.gameObject.AddComponent<NavigationController>();

            // Each intro step is its own Panel under the root, so Screen shows only the ones at
            // the on-screen position.
            control.introScreen = Panel<Panel>("introScreen", root).gameObject;
            Button("startCamera", control.introScreen.transform, control.StartRegularCameraFlow, "Start kamera");
            Button("showLegal", control.introScreen.transform, control.ShowIntroLegal, "Se betingelser");

            control.introLegal = Panel<Panel>("introLegal", root).gameObject;
            var scroll = Add<ScrollRect>("legalScroll", control.introLegal.transform);
            Size(scroll.gameObject, Screen.width, 1200);
            scroll.horizontal = false;
            control.scrollRect = (RectTransform)scroll.transform;
            // The content is 3000 high inside a 1200-high scroll view and starts at
            // anchoredPosition y 1200. Horizontal scrolling is off.
            control.content = scroll.content = (RectTransform)Size(Node("legalContent", scroll.transform), Screen.width, 3000).transform;
            control.content.anchoredPosition = new Vector2(0, 1200);
            Label("legalText", control.content).gameObject.AddComponent<LegalText>();
            control.buttons = Node("legalButtons", control.introLegal.transform);
            // accept and reject start transparent and inside a non-interactable CanvasGroup. While
            // the group stays that way, Game.Click refuses them and Screen lists them as off.
            var group = control.buttons.AddComponent<CanvasGroup>();
            group.alpha = 0;
            group.interactable = false;
            Button("accept", control.buttons.transform, control.LegalAccept, "Accepter");
            Button("reject", control.buttons.transform, control.LegalReject, "Afvis");

            control.introScreen2 = Panel<Panel>("introScreen2", root).gameObject;
            Button("completeIntro", control.introScreen2.transform, control.CompleteIntro, "Videre");

            var over = Panel<CampaignIsOverScreen>("campaignOverScreen", root);
            over.headline = Label("overHeadline", over.transform);
            over.body = Label("overBody", over.transform);
            // A plain Panel component is added to the campaign-over object besides the one its own
            // type provides.
            over.gameObject.AddComponent<Panel>();
            control.campaignOverScreen = over.gameObject;
            control.errorScreen = Panel<Panel>("errorScreen", root).gameObject;

            var menu = Menu(root);
            control.mainMenu = menu.gameObject;
            Button("info", menu.transform, control.showInfo, "Info");
            // The title page pager scrolls only horizontally, with a linear curve from (0,0) to
            // (1,1) and autoscroll on, both set by field name.
            var pager = Add<ScrollRect>("titlePages", menu.transform);
            Size(pager.gameObject, Screen.width, 600);
            pager.vertical = false;
            pager.content = (RectTransform)Node("titlePagesContent", pager.transform).transform;
            menu.titlePages = pager.gameObject.AddComponent<ScrollPaging>();
            Set(menu.titlePages, "curve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
            Set(menu.titlePages, "autoscroll", true);
            // Two page dots are used for the title pages.
            menu.pageIndicator = Indicator("pageIndicator", menu.transform, 2);
            menu.titlePagePrefab = titlePagePrefab.GetComponent<TitlePage>();
            menu.partnerList = Node("partners", menu.transform).transform;
            menu.partnerPrefab = partnerLogoPrefab.GetComponent<Button>();
            // The partner modal is built under the root, not under the menu, and only referenced
            // from it.
            menu.partnerModal = PartnerModal(root);
        }

        static void TermsScene()
        {
            var canvas = Canvas();
            var page = Add<TermsPage>("termsScene", canvas.transform);
            // The continue button is created with no handler, and the page is given it through
            // continueButton.
            page.continueButton = Button("continue", canvas.transform, null, "Fortsæt");
            // TermsScreen sits on the same object as TermsPage and gets its legalText label
            // through Set.
            Set(page.gameObject.AddComponent<TermsScreen>(), "legalText", Label("termsText", canvas.transform));
            Button("openTerms", canvas.transform, page.openTerms, "Læs betingelserne");
        }

        static void InfoScene()
        {
            var canvas = Canvas();
            var info = Add<InfoSceneControl>("infoScene", canvas.transform);
            // The terms panel holds its own text and a close button wired to
            // CloseTermsAndConditions.
            info.terms = Panel<Panel>("termsPanel", canvas.transform);
            Label("termsPanelText", info.terms.transform, "Betingelser");
            Button("closeTerms", info.terms.transform, info.CloseTermsAndConditions, "Luk");
            Button("howItWorks", canvas.transform, info.ClickedHowItWorksButton, "Sådan virker det");
            Button("terms", canvas.transform, info.ClickedTermsAndConditions, "Betingelser");
            Add<UserIdLabel>("userId", canvas.transform);
        }
    
        static void ScanScene()
        {
            var canvas = Canvas();
            var root = canvas.transform;
            var scan = Add<ScanSceneControl>("scanScene", root);
            scan.gameObject.AddComponent<NavigationController>();
            var ocr = scan.gameObject.AddComponent<OCRWebservice>();
            // The URL is the current ocrAddress plus a fixed service path and query, fixed at
            // build time.
            ocr.ocrURL = ocrAddress + "/restservices/processDocument?gettext=true&language=danish,english";
            // The webcam node carries the camera and a MeshRenderer, and the OCR service is given
            // the same object.
            scan.webcam = Node("webcam", root);
            scan.webcam.AddComponent<MCamera>();
            scan.webcam.AddComponent<MeshRenderer>();
            ocr.webCameraObject = scan.webcam;

            scan.cameraScreen = Panel<Panel>("cameraScreen", root).gameObject;
            Button("shutter", scan.cameraScreen.transform, scan.CameraShutterButtonPressed, "Tag billede");
            Button("cancel", scan.cameraScreen.transform, scan.Cancel, "Annuller");

            var result = Panel<PanelSubmitting>("resultScreen", root);
            result.headline = Label("resultHeadline", result.transform);
            result.body = Label("resultBody", result.transform);
            result.scanLine = Node("scanLine", result.transform);
            result.successIcon = Add<Image>("successIcon", result.transform).gameObject;
            result.successButton = Button("goToSpin", result.transform, scan.GoToSpin, "Spin hjulet").gameObject;
            // The submitting and success texts for the result panel are set here as plain strings.
            result.submittingHeadlineText = "Scanner din kvittering";
            result.submittingBodyText = "Vent et øjeblik...";
            result.successHeadlineText = "Tillykke!";
            result.successBodyText = "Du har fået et spin.";
            scan.resultScreen = result.gameObject;

            // confirmScreen is a plain node with no Panel component, 400 high and placed at y
            // -600. Screen's visibility check therefore ignores its position.
            scan.confirmScreen = Size(Node("confirmScreen", root), Screen.width, 400);
            scan.confirmScreen.transform.position = new Vector3(0, -600, 0);
            Button("retake", scan.confirmScreen.transform, scan.RetakePhoto, "Tag igen");
            Button("accept", scan.confirmScreen.transform, scan.AcceptPhoto, "Brug billedet");
            scan.flashScreen = Add<Image>("flash", root).gameObject;

            // This error panel is built inline with its own label names rather than from
            // errorPrefab.
            var error = Panel<DynamicErrorPanel>("errorScreen", root);
            error.headline = Label("scanErrorHeadline", error.transform);
            error.body = Label("scanErrorBody", error.transform);
            Button("closeError", error.transform, error.Close, "Luk");
            scan.errorScreen = error.gameObject;
        }
    
        static Mesh Quad(float size)
        {
            // Returns the four corners of a square centred on the origin with side size; size 0.5
            // gives corners at ±0.25.
            var h = size / 2;
            return new Mesh { vertices = new[] { new Vector3(-h, -h, 0), new Vector3(h, -h, 0), new Vector3(h, h, 0), new Vector3(-h, h, 0) } };
        }

        static void SpinScene()
        {
            // The camera at (0,1,-20) is created before the canvas and the wheel.
            var camera = Node("Main Camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 1, -20);
            var canvas = Canvas();

            var scene = Node("spinScene");
            // SpinSceneControl, WheelController and WheelStateControl share the spinScene object.
            // The control points to the wheel, and the wheel points to the state control.
            var control = scene.AddComponent<SpinSceneControl>();
            var wheel = scene.AddComponent<WheelController>();
            var states = scene.AddComponent<WheelStateControl>();
            control.wheelController = wheel;
            wheel.anims = states;

            states.wheelObject = Node("wheel");
            var spin = Node("spinObject", states.wheelObject.transform);
            var interaction = spin.AddComponent<WheelInteractionControl>();
            interaction.collider = spin.AddComponent<BoxCollider>();
            // A 10 by 10 by 1 box collider on spinObject is the interaction's collider.
            interaction.collider.size = new Vector3(10, 10, 1);
            // The three interaction events are created and forwarded to the matching
            // WheelController handlers.
            interaction.onSpinStart = new UnityEngine.Events.UnityEvent();
            interaction.onSpinFail = new UnityEngine.Events.UnityEvent();
            interaction.onSpinSuccess = new UnityEngine.Events.UnityEvent();
            interaction.onSpinStart.AddListener(wheel.OnSpinStart);
            interaction.onSpinFail.AddListener(wheel.OnSpinFail);
            interaction.onSpinSuccess.AddListener(wheel.OnSpinSuccess);
            wheel.spinObject = spin;
            control.wheelRenderer = Add<WheelRenderer>("wheelRenderer", spin.transform);
            // The wheel renderer is 800 by 800 under spinObject, with white as its light colour
            // and black as its dark colour.
            Size(control.wheelRenderer.gameObject, 800, 800);
            control.wheelRenderer.gameObject.AddComponent<WheelLogos>();
            control.wheelRenderer.lightColor = Color.white;
            control.wheelRenderer.darkColor = Color.black;

            states.spinInstructions = Label("spinInstructions", canvas.transform, "Drej hjulet").gameObject;
            states.goodLuck = Label("goodLuck", canvas.transform, "Held og lykke!").gameObject;
            states.noSpin = Label("noSpin", canvas.transform, "Du har ingen spins. Scan en kvittering for at spinne.").gameObject;
            // The lights have a null parent, so they sit at the scene root.
            states.baseLight = Add<Light>("baseLight", null);
            states.pointLight1 = Add<Light>("pointLight1", null);
            states.pointLight2 = Add<Light>("pointLight2", null);
            states.confettiPrefab = confettiPrefab;

            var nails = Node("nails", states.wheelObject.transform);
            nails.AddComponent<Nails>();
            // Three nails under the nails node at local x 0, 2 and 4, each with a 0.5 quad mesh.
            for (int i = 0; i < 3; i++)
            {
                var nail = Node("nail" + i, nails.transform);
                nail.transform.localPosition = new Vector3(i * 2, 0, 0);
                nail.AddComponent<MeshFilter>().sharedMesh = Quad(0.5f);
            }
            Node("swing").AddComponent<Swing>();
            Node("backgroundCamera").AddComponent<Camera>().gameObject.AddComponent<SingleRenderCamera>();
        }
    
        static WinScreen WinScreen(string name)
        {
            // Shared base for the three claim prefabs: a title label, a text label and a code
            // label on one node.
            var screen = Add<WinScreen>(name, null);
            screen.title = Label("prizeTitle", screen.transform);
            screen.text = Label("prizeText", screen.transform);
            screen.code = Label("prizeCode", screen.transform);
            return screen;
        }

        static GameObject CodeScreen()
        {
            var screen = WinScreen("codeScreen");
            var code = screen.gameObject.AddComponent<WinCodeScreen>();
            // The claim button calls the code screen's Submit.
            code.button = Button("claim", screen.transform, code.Submit, "Hent præmien").gameObject;
            return screen.gameObject;
        }

        static GameObject PhoneScreen()
        {
            var screen = WinScreen("phoneScreen");
            var phone = screen.gameObject.AddComponent<WinPhoneNumberScreen>();
            // The name inputs differ, phoneName here and name in the address screen, so Game.Type
            // can tell them apart when both exist.
            phone.nameInput = Input("phoneName", screen.transform).gameObject;
            phone.phoneInput = Input("phone", screen.transform).gameObject;
            phone.button = Button("claimPhone", screen.transform, phone.Submit, "Hent præmien").gameObject;
            return screen.gameObject;
        }

        static GameObject AddressScreen()
        {
            var screen = WinScreen("addressScreen");
            var address = screen.gameObject.AddComponent<WinAddressScreen>();
            // The four inputs are name, street, zip and city, and Send calls the address screen's
            // Submit.
            address.nameInput = Input("name", screen.transform).gameObject;
            address.streetInput = Input("street", screen.transform).gameObject;
            address.zipInput = Input("zip", screen.transform).gameObject;
            address.cityInput = Input("city", screen.transform).gameObject;
            address.button = Button("claimAddress", screen.transform, address.Submit, "Send").gameObject;
            return screen.gameObject;
        }

        static CompletionScreen Completion(string name, Transform parent)
        {
            // Both completion screens in WinScene come from here, so each has buttons named share,
            // scanAgain, toPrizes and toTickets. When both are active, Game.Click needs an index
            // to pick between them.
            var screen = Panel<CompletionScreen>(name, parent, false);
            screen.gameObject.AddComponent<Panel>();
            Button("share", screen.transform, screen.Share, "Del på Facebook");
            Button("scanAgain", screen.transform, screen.Scan, "Scan igen");
            Button("toPrizes", screen.transform, screen.goToVouchers, "Mine præmier");
            Button("toTickets", screen.transform, screen.goToTickets, "Golden tickets");
            return screen;
        }

        static void WinScene()
        {
            var canvas = Canvas();
            var root = canvas.transform;
            var scene = Add<WinSceneController>("winScene", root);
            var panel = scene.redeemPanel = scene.gameObject.AddComponent<RedeemCodePanel>();
            panel.navigationController = scene.gameObject.AddComponent<NavigationController>();
            panel.errorPrefab = errorPrefab;
            panel.logoObject = Add<Image>("prizeLogo", root).gameObject;
            var claim = Panel<Panel>("claimScreen", root);
            // claimScreen starts at animatablePosition 0.5, which Game treats as on screen. It is
            // also the navigation controller's current panel.
            claim.animatablePosition = 0.5f;
            panel.navigationController.currentPanel = claim.gameObject;
            panel.scrollView = Add<ScrollRect>("scrollView", claim.transform).gameObject;
            // The code, phone and address prefabs made in RegisterAll are handed to the redeem
            // panel below.
            panel.shareScreen = Completion("shareScreen", root).gameObject;
            var golden = Completion("goldenTicketScreen", root);
            golden.goldenTicketDescription = Label("goldenTicketText", golden.transform);
            panel.goldenTicketScreen = golden.gameObject;
            panel.redeemCodePrefab = codePrefab;
            panel.phoneNumberPrefab = phonePrefab;
            panel.addressPrefab = addressPrefab;
            panel.mainMenu = Menu(root);
        }
    
        static GameObject PrizeCell()
        {
            // The cell is itself a button, and the PrizeCell component keeps a reference to it.
            var button = Button("prizeCell", null);
            var cell = button.gameObject.AddComponent<PrizeCell>();
            cell.button = button;
            cell.logo = Add<Image>("cellLogo", button.transform);
            cell.title = Label("cellTitle", button.transform);
            cell.endDate = Label("cellEndDate", button.transform);
            return button.gameObject;
        }

        static GameObject PrizeModal()
        {
            var modal = Add<ModalView>("prizeModal", null);
            modal.title = Label("modalTitle", modal.transform);
            modal.text = Label("modalText", modal.transform);
            modal.logo = Add<Image>("modalLogo", modal.transform);
            // modalButton and modalButton2 get no text or handler; their titles are separate
            // labels placed inside them.
            modal.button = Button("modalButton", modal.transform);
            modal.buttonTitle = Label("modalButtonTitle", modal.button.transform);
            modal.button2 = Button("modalButton2", modal.transform);
            modal.buttonTitle2 = Label("modalButton2Title", modal.button2.transform);
            modal.closeButton = Button("closeModal", modal.transform, null, "Luk");
            return modal.gameObject;
        }

        static void PrizesScene()
        {
            var canvas = Canvas();
            var list = Add<PrizesViewController>("prizesList", canvas.transform);
            list.gameObject.AddComponent<VerticalLayoutGroup>();
            list.prizePrefab = prizeCellPrefab;
            // The header prefab is passed as its TableHeader component, while the cell and modal
            // prefabs are passed as objects.
            list.headerPrefab = headerPrefab.GetComponent<TableHeader>();
            list.modal = prizeModalPrefab;
            list.modalContext = Node("modalContext", canvas.transform);
            list.noPrizesLabel = Label("noPrizes", canvas.transform).gameObject;
        }
    
        static GameObject RaffleCell()
        {
            var cell = Add<RaffleCell>("raffleCell", null);
            cell.headline = Label("raffleHeadline", cell.transform);
            cell.description = Label("raffleDescription", cell.transform);
            // The join button gets empty text and no handler here.
            cell.button = Button("join", cell.transform, null, "");
            cell.ticketCountLabel = Label("raffleTickets", cell.transform);
            cell.image = Add<Image>("raffleImage", cell.transform);
            cell.joinedLabel = Label("joined", cell.transform);
            cell.readMoreButton = Button("raffleReadMore", cell.transform, null, "Læs mere");
            return cell.gameObject;
        }

        public static MessagePopup Popup(Transform parent)
        {
            // QuizScene and TicketsScene each build their own popup from this helper.
            var popup = Panel<MessagePopup>("messagePopup", parent, false);
            popup.background = Node("popupBackground", popup.transform);
            popup.contents = Node("popupContents", popup.transform);
            var contents = popup.contents.transform;
            popup.headline = Label("popupHeadline", contents);
            popup.body = Label("popupBody", contents);
            // ok and cancel get empty text. The three inputs and the error label sit in contents
            // with the texts.
            popup.okButton = Button("ok", contents, null, "");
            popup.cancelButton = Button("cancel", contents, null, "");
            popup.input1 = Input("input1", contents);
            popup.input2 = Input("input2", contents);
            popup.input3 = Input("input3", contents);
            Set(popup, "errorMessage", Label("popupError", contents));
            // The error and normal backgrounds for the input fields are named sprites.
            popup.inputFieldBgError = Sprite("inputError");
            popup.inputFieldBgNormal = Sprite("inputNormal");
            return popup;
        }

        static void TicketsScene()
        {
            var canvas = Canvas();
            var root = canvas.transform;
            var raffles = Add<RafflesViewController>("raffles", root);
            raffles.gameObject.AddComponent<VerticalLayoutGroup>();
            raffles.ticketCountCell = ticketCountPrefab;
            raffles.raffleCell = raffleCellPrefab;
            raffles.mainMenu = Menu(root);
            raffles.modalContext = Node("modalContext", root);
            raffles.messageLabel = Label("message", root);
            // messagePrefab receives a popup built in this scene rather than one from MakePrefab.
            raffles.messagePrefab = Popup(root).gameObject;
            // The raffle modal's description and close button are direct children of the modal,
            // not of its contents node.
            var modal = raffles.modal = Panel<RaffleModal>("raffleModal", root, false);
            Set(modal, "background", Node("raffleModalBackground", modal.transform));
            Set(modal, "contents", Node("raffleModalContents", modal.transform));
            Set(modal, "description", Label("raffleModalText", modal.transform));
            Set(modal, "closeButton", Button("closeRaffleModal", modal.transform, null, "Luk"));
        }
    
        static GameObject QuizAnswer()
        {
            var answer = Add<QuizAnswer>("quizAnswer", null);
            // The answer's fields are set by name, and the checked and unchecked sprites are
            // looked up by name.
            Set(answer, "text", Label("answerText", answer.transform));
            Set(answer, "checkbox", Add<Image>("checkbox", answer.transform));
            Set(answer, "checkedSprite", Sprite("checked"));
            Set(answer, "uncheckedSprite", Sprite("unchecked"));
            answer.gameObject.AddComponent<Image>();
            // Clicking an answer calls setSelected(true). The Image added just before sits on the
            // same object as the Button.
            answer.gameObject.AddComponent<Button>().onClick.AddListener(() => answer.setSelected(true));
            return answer.gameObject;
        }

        static void QuizScene()
        {
            var canvas = Canvas();
            var quiz = Add<QuizSceneControl>("quiz", canvas.transform);
            // All quiz fields are filled through Set. The done button calls onDone, and the answer
            // prefab is passed as its QuizAnswer component.
            Set(quiz, "title", Label("quizTitle", canvas.transform));
            Set(quiz, "stack", Node("answers", canvas.transform).transform);
            Set(quiz, "doneButton", Button("done", canvas.transform, quiz.onDone, "Færdig"));
            Set(quiz, "answerPrefab", answerPrefab.GetComponent<QuizAnswer>());
            Set(quiz, "popup", Popup(canvas.transform));
        }
    
        static void TestScene()
        {
            var canvas = Canvas();
            var tabBar = Add<TabBar>("tabBar", canvas.transform);
            tabBar.tabs = new List<TabButton>();
            tabBar.views = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                // index copies i so that each tab's lambda selects its own tab. Capturing the loop
                // variable itself would make every tab select 3.
                int index = i;
                var tab = Button("tab" + (i + 1), tabBar.transform, () => tabBar.SelectTab(index)).gameObject.AddComponent<TabButton>();
                tab.selectedImage = Sprite("tabSelected");
                tab.unselectedImage = Sprite("tabUnselected");
                tabBar.tabs.Add(tab);
                // Views view1 to view3 are added in the same order as the tabs, so tab N matches
                // view N.
                tabBar.views.Add(Label("view" + (i + 1), canvas.transform, "Visning " + (i + 1)).gameObject);
            }
            Add<TestSceneSwipes>("testScene", canvas.transform).tabBar = tabBar;
            // The swipe detector here has no listeners and only writes to swipeText through
            // debugText.
            Swipes("swipes", canvas.transform).debugText = Label("swipeText", canvas.transform).gameObject;
            var toggle = Add<ToggleButton>("toggle", canvas.transform);
            toggle.toggledSprite = Sprite("toggled");
            toggle.untoggledSprite = Sprite("untoggled");
            Node("fps", canvas.transform).AddComponent<FPSDisplay>();
        }
    }
}

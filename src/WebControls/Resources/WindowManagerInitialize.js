window["{0}"] = new RadWindowManager("{0}", {{
ApplicationPath:"{1}", Skin:"{2}", Localization:RadWindowLocalization_{3}, UseClassicWindows:{4},
SingleNonMinimizedWindow:{6}, PreserveClientState:{7}, Shortcuts:{8}, Overlay:{30}, EnableStandardPopups:{31},
ClientCallBackFunction:"{5}", OnClientShow:"{9}", OnClientClose:"{10}", OnClientPageLoad:"{11}",
IconUrl:"{12}", MinimizeIconUrl:"{13}", Width:"{14}", Height:"{15}", Left:"{16}", Top:"{17}", Title:"{18}",
MinimizeZoneId:"{19}", InitialBehavior:{20}, Behavior:{21}, MinimizeMode:{22}, Modal:{23},
VisibleStatusbar:{24}, VisibleTitlebar:{25}, VisibleOnPageLoad:{26}, OffsetElementId:"{27}",
OpenerElementId:"{28}", DestroyOnClose:{29}, ReloadOnShow:{32}, ShowContentDuringLoad:{33}
}});

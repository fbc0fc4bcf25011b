// Gardetra widgets: shared client behavior, the script objects the rendered widget markup calls,
// for the widgets the MivaLix admin pages use: PageLayout (with its head and foot), BoundBox,
// StyledButton (Standard and StandardSmall), StyledHyperLink, StyledDropDownList and the page
// wait and delay pop-ups every widget page carries. Collapse states are kept as sub-keys of the
// UserPreferences cookie, where "F" means closed, as GlobalUtilities.ReadCookieSetting reads them.

var WidgetsJsFile = { version: "1.0.19.1" };

// Written by PageLayout's page script; read when the page has loaded.
var gAutoFocus = false;
var gAutoFocusThreshold = 0;
var gConserveFocus = false;

function getO(id) {
	return document.getElementById(id);
}

// Last call of a javascript: action, so the link's value is undefined and the page stays.
function KNx() {
}

function KAddEventListener(type, handler) {
	if (window.addEventListener) window.addEventListener(type, handler, false);
	else if (window.attachEvent) window.attachEvent("on" + type, handler);
}

function KNoDisplay(id) {
	var o = getO(id);
	if (o) o.style.display = "none";
}

function KDisplay(id) {
	var o = getO(id);
	if (o) o.style.display = "";
}

// ---------------------------------------------------------------------------------------------
// Settings cookie: UserPreferences=key1=value1&key2=value2, an ASP.NET multi-value cookie.
// ---------------------------------------------------------------------------------------------
var KSettings = {
	cookieName: "UserPreferences",

	Read: function (key) {
		var values = KSettings.Values();
		return (values[key] == null) ? "" : values[key];
	},

	Values: function () {
		var values = {};
		var cookies = document.cookie.split(";");
		for (var i = 0; i < cookies.length; i++) {
			var c = cookies[i].replace(/^\s+/, "");
			if (c.indexOf(KSettings.cookieName + "=") != 0) continue;
			var pairs = c.substring(KSettings.cookieName.length + 1).split("&");
			for (var j = 0; j < pairs.length; j++) {
				var at = pairs[j].indexOf("=");
				if (at > 0) values[decodeURIComponent(pairs[j].substring(0, at))] = decodeURIComponent(pairs[j].substring(at + 1));
			}
		}
		return values;
	},

	Write: function (key, value) {
		var values = KSettings.Values();
		var pairs = [];
		values[key] = value;
		for (var k in values) pairs.push(encodeURIComponent(k) + "=" + encodeURIComponent(values[k]));
		var expires = new Date();
		expires.setFullYear(expires.getFullYear() + 1);
		document.cookie = KSettings.cookieName + "=" + pairs.join("&") + "; expires=" + expires.toUTCString() + "; path=/";
	}
};

// ---------------------------------------------------------------------------------------------
// Page wait: the "Please Wait" panel shown while the next page is on its way, and the excessive
// delay panel shown when this page took too long to load in the browser.
// ---------------------------------------------------------------------------------------------
function KCenter(o) {
	var de = document.documentElement;
	var w = window.innerWidth || de.clientWidth;
	var h = window.innerHeight || de.clientHeight;
	var x = window.pageXOffset || de.scrollLeft;
	var y = window.pageYOffset || de.scrollTop;
	o.style.display = "block";
	o.style.left = Math.max(0, x + (w - o.offsetWidth) / 2) + "px";
	o.style.top = Math.max(0, y + (h - o.offsetHeight) / 3) + "px";
}

var WaitForPage = {
	waitDelay: 5,		// seconds before the panel shows (written by the widgets)
	waiting: false,		// the page is disabled until the next page arrives
	timer: null,
	enableScript: null,

	Start: function (disablePage, enableScript) {
		WaitForPage.Stop();
		WaitForPage.waiting = disablePage;
		WaitForPage.enableScript = enableScript || null;
		if (getO("page_busy")) WaitForPage.timer = setTimeout(WaitForPage.Show, WaitForPage.waitDelay * 1000);
	},

	Show: function () {
		WaitForPage.timer = null;
		var o = getO("page_busy");
		if (o) KCenter(o);
	},

	Stop: function () {
		if (WaitForPage.timer) clearTimeout(WaitForPage.timer);
		WaitForPage.timer = null;
		WaitForPage.waiting = false;
		KNoDisplay("page_busy");
		if (WaitForPage.enableScript) {
			var s = WaitForPage.enableScript;
			WaitForPage.enableScript = null;
			eval(s);
		}
	}
};

function StopPageWait() {
	WaitForPage.Stop();
}

var PageLoad = {
	excessiveDelay: 10,	// seconds (written by the widgets)
	started: new Date().getTime(),
	hideKey: "kExcessWait",

	Loaded: function () {
		var secs = (new Date().getTime() - PageLoad.started) / 1000;
		if (secs > PageLoad.excessiveDelay && getO("page_excess") && KSettings.Read(PageLoad.hideKey) != "F") KCenter(getO("page_excess"));
	},

	SaveExcessWait: function () {
		var c = getO("page_excess_c");
		KSettings.Write(PageLoad.hideKey, (c && c.checked) ? "F" : "T");
	},

	CloseExcessWait: function () {
		KNoDisplay("page_excess");
	}
};

// ---------------------------------------------------------------------------------------------
// Clicks: every widget action runs "if (Clicking.Test(id, type)) { ... Clicking.Act(...); action }".
// ---------------------------------------------------------------------------------------------
var Clicking = {
	// False while the page waits for its next page, for a disabled widget (its _EN image is
	// spacer_Disabled.gif), and for a drop-down list whose selection has not changed.
	Test: function (id, type) {
		if (WaitForPage.waiting) return false;
		var en = getO(id + "_EN");
		if (en && en.src.indexOf("spacer_Disabled.gif") != -1) return false;
		var o = getO(id);
		if (o && o.tagName == "SELECT") return o.selectedIndex != StyledDropDownList.DefaultIndex(o);
		return true;
	},

	// Before the action: wait for the return page, with the page disabled or with a script that
	// enables the button again once the wait ends.
	Act: function (clickableWidget, wait, disablePage, enableScript) {
		if (wait) WaitForPage.Start(disablePage, enableScript);
	},

	// Enter on the link around a button clicks the button. True when the key was used.
	Key: function (e, id) {
		e = e || window.event;
		var key = e.keyCode || e.which;
		var o = getO(id);
		if (key != 13 || !o) return false;
		if (e.preventDefault) e.preventDefault();
		if (o.click) o.click();
		else if (o.onclick) o.onclick();
		return true;
	},

	// Enter on a styled hyperlink: the browser follows the link itself.
	Link: function (e, id) {
		return true;
	}
};

var ClickAct = {
	// mode (OpenWinOn, OpenWinOff, OpenWinTop) only matters to the context menu.
	URL: function (mode, url, target) {
		if (target == null) window.location.href = url;
		else window.open(url, target);
	}
};

var StyledDropDownList = {
	// Index of the option the page was served with.
	DefaultIndex: function (o) {
		for (var i = 0; i < o.options.length; i++)
			if (o.options[i].defaultSelected) return i;
		return 0;
	},

	Act: function (id, action) {
		var o = getO(id);
		if (o && action == "reset") o.selectedIndex = StyledDropDownList.DefaultIndex(o);
	}
};

// Standard command buttons: table id with cells id_L, id_C, id_Mnu, id_R and the state image id_EN.
var CmdButton = {
	Act: function (id, menu, action) {
		var o = getO(id);
		if (!o) return;
		var cells = [getO(id + "_L"), getO(id + "_C"), getO(id + "_Mnu"), getO(id + "_R")];
		var en = getO(id + "_EN");
		switch (action) {
			case "over":
				if (o.className.indexOf("CmdOver") == -1) o.className += " CmdOver";
				break;
			case "out":
				o.className = o.className.replace(/ ?CmdOver/g, "");
				break;
			case "enable":
			case "disable":
				var from = (action == "enable") ? /Disabled$/ : /Enabled$/;
				var to = (action == "enable") ? "Enabled" : "Disabled";
				for (var i = 0; i < cells.length; i++)
					if (cells[i]) cells[i].className = cells[i].className.replace(from, to);
				if (en) en.src = (action == "enable") ? en.src.replace("spacer_Disabled.gif", "spacer.gif") : en.src.replace("spacer.gif", "spacer_Disabled.gif");
				break;
			case "hide":
				o.style.display = "none";
				break;
			case "show":
				o.style.display = "";
				break;
		}
	}
};

// ---------------------------------------------------------------------------------------------
// Tool tips of box titles.
// ---------------------------------------------------------------------------------------------
var ToolTip = {
	Act: function (action, text) {
		var tip = getO("gardetra_tooltip");
		if (action != "over" || text == null || text.length == 0) {
			if (tip) tip.style.display = "none";
			return;
		}
		var e = window.event;
		if (!tip) {
			tip = document.createElement("div");
			tip.id = "gardetra_tooltip";
			tip.className = "GardetraToolTip";
			document.body.appendChild(tip);
		}
		tip.innerHTML = text;
		tip.style.display = "block";
		if (e) {
			tip.style.left = (e.clientX + (window.pageXOffset || 0) + 12) + "px";
			tip.style.top = (e.clientY + (window.pageYOffset || 0) + 16) + "px";
		}
	}
};

// ---------------------------------------------------------------------------------------------
// Bound boxes: table id; rows id_SUB, id_T, id_M, id_B and id_N show while open, row id_MN while
// closed; title table id_hdtab, disclosure image id_triangle, bottom spacer id_space.
// ---------------------------------------------------------------------------------------------
var BoundBox = {
	rows: ["_SUB", "_T", "_M", "_B", "_N"],

	IsOpen: function (id) {
		var m = getO(id + "_M");
		return !m || m.style.display != "none";
	},

	SetOpen: function (id, open) {
		for (var i = 0; i < BoundBox.rows.length; i++) {
			var r = getO(id + BoundBox.rows[i]);
			if (r) r.style.display = open ? "" : "none";
		}
		var mn = getO(id + "_MN");
		if (mn) mn.style.display = open ? "none" : "";
		var tr = getO(id + "_triangle");
		if (tr) tr.src = open ? tr.src.replace("_Closed.gif", "_Open.gif") : tr.src.replace("_Open.gif", "_Closed.gif");
		KSettings.Write(id, open ? "T" : "F");
		PageChangeActions.Run();
	},

	Act: function (id, action, tooltip, scrollParent) {
		var box = getO(id);
		var title = getO(id + "_hdtab");
		if (!box) return;
		switch (action) {
			case "open":
				BoundBox.SetOpen(id, true);
				break;
			case "close":
				BoundBox.SetOpen(id, false);
				break;
			case "toggle":
				if (title && /\bDisabled\b/.test(title.className)) return;
				BoundBox.SetOpen(id, !BoundBox.IsOpen(id));
				break;
			case "over":
				ToolTip.Act("over", tooltip);
				break;
			case "out":
				ToolTip.Act("out");
				break;
			case "hide":
			case "show":
				box.style.display = (action == "hide") ? "none" : "";
				if (getO(id + "_space")) getO(id + "_space").style.display = box.style.display;
				PageChangeActions.Run();
				break;
			case "enable":
				if (title) title.className = title.className.replace(/ Disabled\b/g, "");
				break;
			case "disable":
				if (title && !/\bDisabled\b/.test(title.className)) title.className += " Disabled";
				break;
		}
	}
};

// ---------------------------------------------------------------------------------------------
// Page header of a PageLayout with a collapsible PageLayout_Head: row <layout>_hd_B, toggle image
// <layout>_hd_T (PanelMin_Up_* while open, PanelMin_Down_* while closed), cookie key kTopHeader.
// ---------------------------------------------------------------------------------------------
var TopPanel = {
	Act: function (id, action, tooltip) {
		var row = getO(id + "_B");
		var img = getO(id + "_T");
		var open = row ? row.style.display != "none" : true;
		switch (action) {
			case "open":
			case "close":
			case "toggle":
				open = (action == "toggle") ? !open : (action == "open");
				if (row) row.style.display = open ? "" : "none";
				KSettings.Write("kTopHeader", open ? "T" : "F");
				TopPanel.DisplayProductNameAndToolBar(!open);
				if (img) img.src = img.src.replace(open ? "PanelMin_Down_" : "PanelMin_Up_", open ? "PanelMin_Up_" : "PanelMin_Down_");
				PageChangeActions.Run();
				break;
			case "over":
			case "up":
				if (img) img.src = img.src.replace(/_(Enabled|Over|Down)\.gif/, "_Over.gif");
				ToolTip.Act("over", tooltip);
				break;
			case "down":
				if (img) img.src = img.src.replace(/_(Enabled|Over|Down)\.gif/, "_Down.gif");
				break;
			case "out":
				if (img) img.src = img.src.replace(/_(Enabled|Over|Down)\.gif/, "_Enabled.gif");
				ToolTip.Act("out");
				break;
		}
	},

	// The product name and tool bar of a GTopNavBar show in the nav bar while the header is closed.
	DisplayProductNameAndToolBar: function (show) {
		var ids = ["kProdName", "kToolBar"];
		for (var i = 0; i < ids.length; i++)
			if (getO(ids[i])) getO(ids[i]).style.visibility = show ? "visible" : "hidden";
	}
};

// ---------------------------------------------------------------------------------------------
// Scrollable regions (Scrollable Auto/On with a percentage size): cell id_outer holds div
// id_inner, which starts hidden and is sized to its cell once the page is laid out.
// ---------------------------------------------------------------------------------------------
var InternalActions = {
	// Inline marks around a scrollable region; the region is sized when the page has loaded.
	Act: function (id, action) {
	}
};

var ScrollablePanel = {
	Hide: function (id) {
		var inner = getO(id + "_inner");
		if (inner) inner.style.display = "none";
	},

	Adjust: function (id, percentWidth, percentHeight) {
		var outer = getO(id + "_outer");
		var inner = getO(id + "_inner");
		if (!outer || !inner) return;
		inner.style.display = "none";
		var w = outer.clientWidth;
		var h = outer.clientHeight;
		if (percentWidth) inner.style.width = (w > 20) ? (w - 2) + "px" : "";
		// A cell that does not take the window's height leaves the content at its own height.
		if (percentHeight) inner.style.height = (h > 50) ? (h - 2) + "px" : "";
		inner.style.display = "block";
	}
};

// Scripts run when the page's layout changes: on load, on resize, and when a box opens or closes.
var PageChangeActions = {
	pre: [],
	post: [],

	PreRegister: function (script) {
		PageChangeActions.pre.push(script);
	},

	Register: function (script) {
		PageChangeActions.post.push(script);
	},

	Run: function () {
		var i;
		for (i = 0; i < PageChangeActions.pre.length; i++) eval(PageChangeActions.pre[i]);
		for (i = 0; i < PageChangeActions.post.length; i++) eval(PageChangeActions.post[i]);
	}
};

// ---------------------------------------------------------------------------------------------
// PageLayout: its page script defines AlwaysDoThis(), which calls PageLayout.Init once the page
// has loaded. The hidden fields id_navX / id_navY carry the scroll position across postbacks.
// ---------------------------------------------------------------------------------------------
var PageLayout = {
	Init: function (id, navX, navY, smartNav) {
		var x = getO(navX), y = getO(navY);
		var head = getO(id + "_hd_T");
		if (head) head.style.visibility = "visible";
		if (smartNav && x && y) {
			window.scrollTo(parseInt(x.value, 10) || 0, parseInt(y.value, 10) || 0);
			KAddEventListener("scroll", function () {
				x.value = window.pageXOffset || document.documentElement.scrollLeft || 0;
				y.value = window.pageYOffset || document.documentElement.scrollTop || 0;
			});
		}
		if (gAutoFocus) PageLayout.Focus();
	},

	// The first visible text field or text area, within gAutoFocusThreshold pixels of the top
	// when that is set.
	Focus: function () {
		var fields = document.getElementsByTagName("*");
		for (var i = 0; i < fields.length; i++) {
			var f = fields[i];
			var text = f.tagName == "TEXTAREA" || (f.tagName == "INPUT" && (f.type == "text" || f.type == "password"));
			if (!text || f.disabled || f.offsetWidth == 0) continue;
			if (gAutoFocusThreshold > 0 && f.getBoundingClientRect().top > gAutoFocusThreshold) continue;
			f.focus();
			return;
		}
	}
};

KAddEventListener("load", function () {
	if (typeof AlwaysDoThis == "function") AlwaysDoThis();
	PageChangeActions.Run();
	PageLoad.Loaded();
});
KAddEventListener("resize", function () {
	PageChangeActions.Run();
});
// Browsers that follow a focused link on Enter at keydown send that link no keypress: hand the
// key to the link's own onkeypress (Clicking.Key or Clicking.Link) at keydown instead.
if (document.addEventListener) document.addEventListener("keydown", function (e) {
	var t = e.target;
	if (e.keyCode == 13 && t && t.tagName == "A" && t.onkeypress) t.onkeypress(e);
}, false);
// A page shown again from the browser's history ends the wait it was left in.
KAddEventListener("pageshow", function () {
	StopPageWait();
});

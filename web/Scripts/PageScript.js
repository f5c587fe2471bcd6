// The form and list pages' button script that their code names (OnClientClick, onclick, links):
// the save that disables its button once posted, the buttons of a record that may not be changed,
// the comment tab's expand-all, an HTML field's tool link, a link from a page in the content frame
// to another section's page, a list row's delete, a site's or end user's file upload and the end user's login name box.

// The save button: disabled once its postback has gone (the click posts next), so a second click
// cannot save twice.
function disablebuttonaftersavee(btn) { setTimeout(function () { btn.disabled = true; }, 0); }

// A button of a record that may not be changed (closed, or locked by the settings): the code gives
// it this call only then. It says so; the rest of the click goes on (opens the page it names) or
// stops there. Adding a comment or an attachment to such a request says the same.
function CheckAllowed(btn) { alert('You are not allowed to change this record.'); }
var chkAllowComnt = CheckAllowed;

// The comment tab's expand-all button. The control library's grid draws each comment as one row,
// with no folded rows to open.
function expandall() { }

// An HTML field's Show/Hide Tools link (the link, the editor's client id). The editor is drawn as a
// plain text box, with no tool bar to show or hide.
function Show_HTMLTools(link, id) { }

// A link from a page in the content frame to a section's page: the menu page around the frame
// opens it, as its own links do; a page on its own goes there itself.
function Navto(key, url) {
    if (parent != window && parent.Navto) parent.Navto(key, url); else location.href = url;
}

// A list row's delete button: btnDelPre_Clicked(button[, id]). The row's id (passed, or else the
// button's alternate text) goes into the page's hidden id box (textIdH, or textNameH); once the
// user confirms, the page's delete button (btnDel) posts.
function btnDelPre_Clicked(btn, id) {
    var box = document.getElementById('textIdH') || document.getElementById('textNameH');
    box.value = id == null ? btn.alt : id;
    if (confirm('Delete this item?')) __doPostBack('btnDel', '');
}

// A site's or end user's Attach button: the file box opens for the file that the page's upload
// button then sends.
function FileUp() { document.getElementById('fuMain').click(); }

// An end user's login name box, as it is typed: characters that the project's name check
// (LayUtil.IsValidName, [a-zA-Z0-9 -{}]) refuses are taken out.
function ValidataSpecalChar(box) {
    var v = box.value.replace(/[^a-zA-Z0-9 -{}]/g, '');
    if (v != box.value) box.value = v;
}

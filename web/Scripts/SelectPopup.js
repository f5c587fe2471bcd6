// Selection pop-ups: the openers that the pages' field links call (selectxxx, selxxx, quickinfoxxx,
// verify_enduser, enduserattachment, siteattachment, selecttemplate) and the effect_xxx functions
// through which each pop-up hands its choice back (window.opener.effect_xxx(value, element, ...)).
// A field is named by its client id. The form pages also list their fields in arrCtrlID (field
// name) / arrClientID (client id), through which a choice that sets more than one field finds the
// others. The business rule page names its value boxes 'sel' (textValue / textValueH) and
// 'action' (textActionValue / textActionValueH): the box shows the choice, the hidden one is read.

var sp_popup = null;
var sp_solutiontarget = '';
var sp_solutiondesctarget = '';

function sp_el(id) {
    return id ? document.getElementById(id) : null;
}

// The client id of the page's field of this name ('sys_assignedto', ...), or ''.
function sp_fieldid(name) {
    if (typeof arrCtrlID == 'undefined' || typeof arrClientID == 'undefined') return '';
    for (var i = 0; i < arrCtrlID.length; i++) {
        if (arrCtrlID[i] == name) return arrClientID[i];
    }
    return '';
}

// The field name of the page's field with this client id, or ''.
function sp_fieldname(id) {
    if (typeof arrCtrlID == 'undefined' || typeof arrClientID == 'undefined') return '';
    for (var i = 0; i < arrClientID.length; i++) {
        if (arrClientID[i] == id) return arrCtrlID[i];
    }
    return '';
}

function sp_isselect(e) {
    return e && e.tagName && e.tagName.toUpperCase() == 'SELECT';
}

// The value of a field: a text box's value; of a list box, its selected (or else first) option.
function sp_value(id) {
    var e = sp_el(id);
    if (e == null && (id == 'sel' || id == 'action')) e = sp_el(id == 'sel' ? 'textValueH' : 'textActionValueH');
    if (e == null) return '';
    if (sp_isselect(e)) {
        if (e.selectedIndex >= 0) return e.options[e.selectedIndex].value;
        return e.options.length > 0 ? e.options[0].value : '';
    }
    return e.value == null ? '' : e.value;
}

function sp_fieldvalue(name) {
    return sp_value(sp_fieldid(name));
}

function sp_setone(e, value) {
    if (e == null) return;
    if (sp_isselect(e)) {
        for (var i = 0; i < e.options.length; i++) {
            if (e.options[i].value == value) { e.selectedIndex = i; return; }
        }
        return;
    }
    e.value = value;
    if (typeof e.onchange == 'function') e.onchange();
}

// Puts a chosen value into the field; text is what the business rule page's box shows. A form
// page keeps the value of a field that the user does not type in (read-only box) in the box
// <field name>H, which is what its save reads: that one is set too.
function sp_set(element, value, text) {
    if (text == null) text = value;
    if (element == 'sel' || element == 'action') {
        var pre = element == 'sel' ? 'textValue' : 'textActionValue';
        sp_setone(sp_el(pre), text);
        sp_setone(sp_el(pre + 'H'), value);
        return;
    }
    sp_setone(sp_el(element), value);
    var name = sp_fieldname(element);
    if (name != '') sp_setone(sp_el(name + 'H'), value);
}

// Sets the page's field of this name, where the page has one.
function sp_setfield(name, value) {
    var id = sp_fieldid(name);
    if (id != '') sp_set(id, value);
}

// A list box's items as the '|'-joined texts and values the multi-selection pop-ups read.
function sp_listitems(id) {
    var e = sp_el(id), t = [], v = [];
    if (sp_isselect(e)) {
        for (var i = 0; i < e.options.length; i++) {
            t.push(e.options[i].text);
            v.push(e.options[i].value);
        }
    }
    return { text: t.join('|'), value: v.join('|') };
}

// Fills a list box with the chosen items and keeps them in the hidden field <name>$items (one
// "value<TAB>text" line an item), from which the list box takes its items on the next post.
function sp_setlist(element, texts, values) {
    var e = sp_el(element);
    if (!sp_isselect(e)) return;
    var t = texts == '' ? [] : texts.split('|'), v = values == '' ? [] : values.split('|'), lines = [];
    while (e.options.length > 0) e.remove(0);
    for (var i = 0; i < v.length; i++) {
        if (v[i] == '') continue;
        var o = document.createElement('option');
        o.value = v[i];
        o.text = i < t.length && t[i] != '' ? t[i] : v[i];
        e.options.add(o);
        lines.push(v[i] + '\t' + o.text);
    }
    var hName = e.name + '$items';
    var h = sp_el(e.id + '_items');
    if (h == null) {
        h = document.createElement('input');
        h.type = 'hidden';
        h.id = e.id + '_items';
        h.name = hName;
        (e.form || document.forms[0]).appendChild(h);
    }
    h.value = lines.join('\n');
}

function sp_q(name, value) {
    return '&' + name + '=' + encodeURIComponent(value == null ? '' : value);
}

function sp_open(page, query, name, width, height) {
    var url = page + (query == '' ? '' : '?' + query.substring(1));
    sp_popup = window.open(url, name, 'width=' + width + ',height=' + height + ',scrollbars=yes,resizable=yes');
    if (sp_popup && sp_popup.focus) sp_popup.focus();
    return false;
}

// The pages of the problem and solution forms take a request type directly (no effect page).
function sp_from() {
    var p = (window.location && window.location.pathname ? window.location.pathname : '').toLowerCase();
    if (p.indexOf('solu') >= 0) return 'solution';
    if (p.indexOf('problem') >= 0) return 'problem';
    return '';
}

/* ---------- openers ---------- */

function selectsite(element) {
    return sp_open('SelSite.aspx', sp_q('element', element) + sp_q('sys_sited', sp_value(element)), 'SelSite', 500, 500);
}

function selectcom(element) {
    var site = sp_fieldid('sys_siteid');
    return sp_open('SelCom.aspx', sp_q('element', element) + sp_q('siteElement', site) + sp_q('siteVal', sp_value(site)), 'SelCom', 500, 500);
}

function selectdept(element) {
    return sp_open('SelDept.aspx', sp_q('element', element), 'SelDept', 500, 500);
}

// selectuser(element, 'yes'|'no'|'sys_requesttype_id'[, 'true'|'false'])
// selectuser(listbox, 'additionaluser', site): the users to notify, several at a time.
// The users' pop-up is Select_MultiUsers: a list box starts from its current users, a box from
// none (its first chosen user is the one handed back).
function selectuser(element, kind) {
    var cur = sp_isselect(sp_el(element)) ? sp_listitems(element) : { text: '', value: '' };
    return sp_open('Select_MultiUsers.aspx', sp_q('seltext', cur.text) + sp_q('selval', cur.value) + sp_q('element', element), 'SelUser', 600, 500);
}

// selectenduser(element, class, linktype[, 'additionaleuser']): the tree holds no end-user
// selection pop-up; a name typed into the field is looked up as verify_enduser does.
function selectenduser(element, reqclass, linktype) {
    if (sp_value(element) != '') return verify_enduser(element, reqclass, linktype);
    return false;
}

function selectanalgroup(element, reqtypefield) {
    var rt = sp_fieldvalue(reqtypefield ? reqtypefield : 'sys_requesttype_id');
    return sp_open('SelAnalGrp.aspx', sp_q('element', element) + sp_q('assignedto', sp_fieldvalue('sys_assignedto'))
        + sp_q('requesttype', rt) + sp_q('suggestgrp', rt != '' ? 'yes' : '') + sp_q('site', sp_fieldvalue('sys_siteid')),
        'SelAnalGrp', 500, 500);
}

function selectcabgroup(element) {
    var rt = sp_fieldvalue('sys_change_requesttype');
    return sp_open('SelCabGrp.aspx', sp_q('element', element) + sp_q('assignedto', sp_fieldvalue('sys_assignedto'))
        + sp_q('requesttype', rt) + sp_q('suggestgrp', rt != '' ? 'yes' : ''), 'SelCabGrp', 500, 500);
}

function selectrequesttype(element) {
    var sol = sp_fieldid('sys_solution_id'), desc = sp_fieldid('sys_solutiondesc'), rc = sp_fieldvalue('sys_requestclass_id');
    if (rc == '') rc = sp_pagequery('reqclass');
    return sp_open('SelReqType.aspx', sp_q('element', element) + sp_q('reqclass', rc)
        + sp_q('sys_eusername', sp_fieldvalue('sys_eusername')) + sp_q('siteid', sp_fieldvalue('sys_siteid'))
        + sp_q('from', sp_from()) + sp_q('solutionelement', sol) + sp_q('solutiondescelement', desc), 'SelReqType', 500, 550);
}

function selectchgreqtype(element, current) {
    if (current == null) current = element == 'sel' ? '' : sp_value(element);
    return sp_open('SelChgReqType.aspx', sp_q('element', element) + sp_q('sys_change_requesttype_id', current), 'SelChgReqType', 500, 500);
}

function selectchgrequesttype(element) {
    return selectchgreqtype(element, '');
}

function selectpriority(element) {
    return sp_open('SelPriority.aspx', sp_q('element', element), 'SelPriority', 450, 400);
}

function selectrequestclass(element) {
    return sp_open('SelReqClass.aspx', sp_q('element', element), 'SelReqClass', 450, 400);
}

function selecturgency(element) {
    return sp_open('SelUrgency.aspx', sp_q('element', element), 'SelUrgency', 450, 400);
}

function selectimpact(element) {
    return sp_open('SelImpact.aspx', sp_q('element', element), 'SelImpact', 450, 400);
}

function selectreqitservice(element) {
    return sp_open('SelReqItService.aspx', sp_q('element', element), 'SelReqItService', 450, 450);
}

function selectrequeststatus(element) {
    return sp_open('SelReqStatus.aspx', sp_q('element', element), 'SelReqStatus', 450, 400);
}

function selectproblemstatus(element) {
    return sp_open('SelProblemStatus.aspx', sp_q('element', element), 'SelProblemStatus', 450, 400);
}

function selectchangestatus(element) {
    return sp_open('SelChgStatus.aspx', sp_q('element', element), 'SelChgStatus', 450, 400);
}

function selectchangeapprovalstatus(element) {
    return sp_open('SelApprovalStatus.aspx', sp_q('element', element), 'SelApprovalStatus', 450, 400);
}

function selectcreatedby(element) {
    return sp_open('SelCreatedBy.aspx', sp_q('element', element), 'SelCreatedBy', 450, 400);
}

function selectloggedby(element) {
    return sp_open('SelLoggedBy.aspx', sp_q('element', element), 'SelLoggedBy', 450, 400);
}

function selectrequestedby(element) {
    return sp_open('SelRequestedBy.aspx', sp_q('element', element), 'SelRequestedBy', 450, 400);
}

function selectawasset(element) {
    return sp_open('SelAsset.aspx', sp_q('element', element) + sp_q('sys_eusername', sp_fieldvalue('sys_eusername')), 'SelAsset', 700, 550);
}

function selectawassetlocation(element) {
    return sp_open('SelAWAssetLoc.aspx', sp_q('element', element), 'SelAWAssetLoc', 450, 500);
}

function selectactiontype(element) {
    return sp_open('SelActionType.aspx', sp_q('element', element), 'SelActionType', 450, 450);
}

function selectlinkrequest(element, reqid) {
    return sp_open('SelLnkReq.aspx', sp_q('element', element) + sp_q('sys_request_id', reqid), 'SelLnkReq', 700, 500);
}

function selectproblem(element) {
    return sp_open('SelProblem.aspx', sp_q('element', element), 'SelProblem', 700, 500);
}

// selectsolution(element, descfield[, reqid]): the solution pop-up passes no field on to the
// page that hands the solution back, so the fields are kept here.
function selectsolution(element, descfield) {
    sp_solutiontarget = element;
    sp_solutiondesctarget = sp_fieldid(descfield ? descfield : 'sys_solutiondesc');
    return sp_open('SelSolu.aspx', sp_q('reqtype', sp_fieldvalue('sys_requesttype_id')), 'SelSolu', 750, 550);
}

// A value of the page's own query string (a new request's reqclass), or ''.
function sp_pagequery(name) {
    var q = window.location && window.location.search ? window.location.search.substring(1).split('&') : [];
    for (var i = 0; i < q.length; i++) {
        var kv = q[i].split('=');
        if (decodeURIComponent(kv[0]) == name) return kv.length > 1 ? decodeURIComponent(kv[1].replace(/\+/g, ' ')) : '';
    }
    return '';
}

// The templates of the request class the page gives, else of the form's.
function selecttemplate(reqclass) {
    var rc = reqclass || sp_fieldvalue('sys_requestclass_id');
    if (rc == '') rc = sp_pagequery('reqclass');
    return sp_open('SelReqTemplate.aspx', sp_q('reqclass', rc), 'SelReqTemplate', 600, 500);
}

// selassetaffected(listbox, 'problemNN'|'changeNN'), selitservice(listbox, 'changeNN'|'problemNN')
function selassetaffected(element, owner) {
    var cur = sp_listitems(element);
    return sp_open('SelAssetAffected.aspx', sp_q('seltext', cur.text) + sp_q('selval', cur.value) + sp_q('element', element), 'SelAssetAffected', 750, 550);
}

function selitservice(element, owner) {
    var cur = sp_listitems(element);
    return sp_open('SelItService.aspx', sp_q('seltext', cur.text) + sp_q('selval', cur.value) + sp_q('element', element), 'SelItService', 600, 500);
}

function quickinfoenduser(element) {
    return sp_open('QukInfoEUser.aspx', sp_q('sys_eusername', sp_value(element)), 'QukInfoEUser', 700, 550);
}

function quickinfosite(element) {
    return sp_open('QukInfoSiteReq.aspx', sp_q('sys_siteid', sp_value(element)), 'QukInfoSite', 750, 550);
}

// In the assets-affected list an item's text is the asset id (its value is the asset type).
function quickinfoasset(element) {
    var e = sp_el(element), id = sp_value(element);
    if (sp_isselect(e)) {
        var i = e.selectedIndex >= 0 ? e.selectedIndex : 0;
        id = e.options.length > i ? e.options[i].text : '';
    }
    return sp_open('QukInfoAsset.aspx', sp_q('sys_asset_id', id), 'QukInfoAsset', 700, 550);
}

// quickinfolinkspawn(element[, reqid]): the request linked in the field and the requests spawned
// from it.
function quickinfolinkspawn(element, reqid) {
    return sp_open('QukInfoLinkSpawn.aspx', sp_q('sys_request_id', reqid == null ? '' : reqid) + sp_q('sys_requestparent_id', sp_value(element)), 'QukInfoLinkSpawn', 600, 450);
}

function enduserattachment(element) {
    return sp_open('QukInfoEuserAttach.aspx', sp_q('sys_eusername', sp_value(element)), 'EUserAttach', 500, 400);
}

function siteattachment(element) {
    return sp_open('QukInfoSiteAttach.aspx', sp_q('sys_sited', sp_value(element)), 'SiteAttach', 500, 400);
}

// Leaving the end-user box looks the typed name up; the pop-up fills the end user's details.
function verify_enduser(element, reqclass, linktype) {
    var v = sp_value(element);
    if (v == '') return false;
    return sp_open('SelVerifyEUser.aspx', sp_q('sys_eusername', v), 'SelVerifyEUser', 500, 450);
}

function jumptorequest(id) {
    window.location.href = 'ReqInfo.aspx?sys_request_id=' + encodeURIComponent(id);
}

/* ---------- hand-backs (window.opener.effect_xxx) ---------- */

// The pop-ups that hand back one value for one field.
function sp_effect(value, element) { sp_set(element, value); }

// A company also goes into the page's company box that its save reads (sys_company_idH).
function effect_com(value, element) {
    sp_set(element, value);
    sp_setone(sp_el('sys_company_idH'), value);
}

var effect_site = sp_effect,
    effect_dept = sp_effect,
    effect_priority = sp_effect,
    effect_requestclass = sp_effect,
    effect_urgency = sp_effect,
    effect_impact = sp_effect,
    effect_reqitservice = sp_effect,
    effect_reqstatus = sp_effect,
    effect_problemstatus = sp_effect,
    effect_changestatus = sp_effect,
    effect_chgapprovalstatus = sp_effect,
    effect_createdby = sp_effect,
    effect_loggedby = sp_effect,
    effect_requestedby = sp_effect,
    effect_awassetlocation = sp_effect,
    effect_actiontype = sp_effect,
    effect_linkrequest = sp_effect,
    effect_change = sp_effect,
    effect_problem = sp_effect,
    effect_request = sp_effect;

// The group, and the assigned user where that user is in the group ('' clears the user).
function effect_analgroup(group, element, user) {
    sp_set(element, group);
    sp_setfield('sys_assignedto', user == null ? '' : user);
}

function effect_cabgroup(group, element, color) {
    sp_set(element, group);
    var e = sp_el(element);
    if (e && e.style) e.style.color = color ? color : '';
}

// The type (also into the page's sys_requesttype_idH, which its save reads), with the priority it
// sets and the analyst and group it suggests.
function effect_requesttype(type, priority, element, assignto, group) {
    sp_set(element, type);
    sp_setone(sp_el('sys_requesttype_idH'), type);
    if (priority) sp_setfield('sys_requestpriority', priority);
    if (assignto) sp_setfield('sys_assignedto', assignto);
    if (group) sp_setfield('sys_assignedtoanalgroup', group);
}

// The change type, with its approval status and, where the type names one (assign type "3",
// the specified analyst), its analyst.
function effect_chgreqtype(type, element, approvalstatus, assigntype, assignto) {
    sp_set(element, type);
    if (approvalstatus) sp_setfield('sys_approval_status', approvalstatus);
    if (assigntype == '3' && assignto) sp_setfield('sys_assignedto', assignto);
}

function effect_awasset(asset, location, element) {
    sp_set(element, asset);
    sp_setfield('sys_asset_location', location);
}

function effect_absencestatus(text, value, element) {
    sp_set(element, value, text);
}

// The solution and its description ("LeiZi" stands for a quote in the description).
function effect_solution(id, element, desc) {
    var target = element ? element : (sp_solutiontarget != '' ? sp_solutiontarget : sp_fieldid('sys_solution_id'));
    if (target != '') sp_set(target, id);
    var d = sp_solutiondesctarget != '' ? sp_solutiondesctarget : sp_fieldid('sys_solutiondesc');
    if (d != '' && desc != null) sp_setone(sp_el(d), desc.replace(/LeiZi/g, "'"));
}

// Users: into a list box the chosen users; into a box the first one.
function effect_user(texts, values, element) {
    if (sp_isselect(sp_el(element))) { sp_setlist(element, texts, values); return; }
    var v = values == '' ? [] : values.split('|');
    sp_set(element, v.length > 0 ? v[0] : '');
}

function effect_assetaffected(texts, values, element) { sp_setlist(element, texts, values); }
function effect_itservice(texts, values, element) { sp_setlist(element, texts, values); }

// A request template's values, by field name ("LeiZi", "RRRRRR", "NNNNNN" stand for a quote, CR
// and LF), into the form's fields of those names.
function effect_template(names, values) {
    for (var i = 0; i < names.length; i++) {
        var v = values[i] == null ? '' : String(values[i]);
        sp_setfield(names[i], v.replace(/LeiZi/g, "'").replace(/RRRRRR/g, '\r').replace(/NNNNNN/g, '\n'));
    }
}

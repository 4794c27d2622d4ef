#!/usr/bin/python3
"""Stand-in for the maker's extranet web service (what WebserviceInterface.ExtranetProxy calls).

An http.server on 127.0.0.1 that keeps its own store in memory, seeded with what no call creates:
the contacts (the one of the logged-on user marked my_profile, not the first), a sinutest and a
multimeter.
POST <entity>/lookup finds stored rows by the posted fields, POST <entity>/save creates a row with
a new id (or updates the row whose id is posted), GET device_key/download/<id> returns the created
key's bytes, POST update_request/save answers from the images folder (one folder per
code/environment/type/version[-required], as the FTP stand-in serves it). Answers are the XML the
proxy reads: /response/status/@code,@message and /response/output/data/<entity .../>.
Usage: server.py PORT IMAGES_FOLDER FTP_USER FTP_PASSWORD
"""
import base64, email, itertools, os, re, sys, threading, urllib.parse
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT, IMAGES, FTP_USER, FTP_PASSWORD = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]
STORE = {t: [] for t in ("pcb", "device", "transmitter", "device_key", "order", "sinutest_calibration", "device_calibration",
                         "device_calibration_value", "device_calibration_verification", "device_calibration_functionaltest",
                         "document", "mail", "update_request")}  # table -> rows (dicts of strings)
STORE.update(contact=[{"id": "1", "name": "Service", "email": "service@127.0.0.1", "my_profile": "0"},
                      {"id": "2", "name": "Workshop", "email": "workshop@127.0.0.1", "my_profile": "1"}],
             sinutest=[{"id": "1", "pcb_id": "900001"}], multimeter=[{"id": "1"}])
IDS = itertools.count(1000)
LOCK = threading.Lock()
# The posted device version that an image type replaces; types without one come only when forced.
# The web service is one of these: the program posts a fixed web service version (OnlineMode).
DEVICE_VERSION = {"KERNEL": "kernel", "FPGA": "fpga", "FIRMWARE": "firmware"}


def snake(model):
    return re.sub(r"(?<!^)([A-Z])", r"_\1", model).lower()


def parse(handler):
    """Posted fields as {model: {field: value}}; repeated fields become lists; files go as (name, bytes)."""
    body = handler.rfile.read(int(handler.headers.get("Content-Length", 0)))
    ctype = handler.headers.get("Content-Type", "")
    if ctype.startswith("multipart/"):
        msg = email.message_from_bytes(b"Content-Type: " + ctype.encode() + b"\r\n\r\n" + body)
        pairs = []
        for part in msg.get_payload():
            data = part.get_payload(decode=True)
            name = part.get_param("name", header="content-disposition")
            pairs.append((name, (part.get_filename(), data) if part.get_filename() else data.decode()))
    else:
        pairs = urllib.parse.parse_qsl(body.decode(), keep_blank_values=True)
    posted = {}
    for key, value in pairs:
        m = re.match(r"(\w+)\[(\w+)\](?:\[(\w+)\])?(\[\])?", key)
        model, field = (m.group(2), m.group(3)) if m.group(3) else (m.group(1), m.group(2))
        fields = posted.setdefault(model, {})
        if m.group(4):
            fields.setdefault(field, []).append(value)
        else:
            fields[field] = value
    return posted


def find(table, id):
    return next((r for r in STORE.get(table, []) if r["id"] == str(id)), None)


def matches(row, model, fields, table):
    """The row matches the posted fields of its own model (and of param), and of models it refers to
    by <model>_id."""
    if snake(model) not in (table, "param"):
        row = find(snake(model), row.get(snake(model) + "_id"))
    return row is not None and all(row.get(f) == v for f, v in fields.items())


def lookup(table, posted):
    rows = [r for r in STORE[table] if all(matches(r, m, f, table) for m, f in posted.items())]
    return rows, "" if rows else "No %s found." % table


def save(table, posted):
    fields = {f: v for f, v in next(iter(posted.values()), {}).items()}
    for f, v in fields.items():
        if f.endswith("_id") and f[:-3] in STORE and find(f[:-3], v) is None:
            return [], "%s %s does not exist." % (f[:-3], v)
    if "id" in fields and find(table, fields["id"]) is None:
        return [], "%s %s does not exist." % (table, fields["id"])
    row = find(table, fields.get("id")) or {"id": str(next(IDS))}
    if table == "pcb" and "pcb_no" not in row:
        row["pcb_no"] = str(1 + max([int(r["pcb_no"]) for r in STORE["pcb"]] + [0]))
    if table == "device_key" and "order_id" not in row:
        order = {"id": str(next(IDS)), "device_key_id": row["id"], "confirmed": "0"}
        STORE["order"].append(order)
        row["order_id"] = order["id"]
    if table == "order":
        row["confirmed"] = "1"
    for f, v in fields.items():
        row[f] = base64.b64encode(v[1]).decode() if isinstance(v, tuple) else v
        if isinstance(v, tuple):
            row["file_name"] = v[0]
    if row not in STORE[table]:
        STORE[table].append(row)
    return [row], ""


def update_request(posted):
    """The newest image of each type of the posted code and environment that is newer than the
    posted version of that type (all types when forced), each with the FTP account."""
    request = posted["UpdateRequest"]
    device = posted.get("UpdateRequestDevice")
    code, env = posted["Software"]["code"], request["environment"]
    force = request.get("force_update") == "1"
    row = save("update_request", {"UpdateRequest": dict(request, code=code)})[0][0]
    images, root = [], os.path.join(IMAGES, code, env)
    every = sorted(folder for folder, _, files in os.walk(IMAGES) if files)
    for type_ in sorted(os.listdir(root)) if os.path.isdir(root) else []:
        versions = sorted(os.listdir(os.path.join(root, type_)), key=lambda d: int(d.split("-")[0]))
        newest = versions[-1]
        if device is None:
            current = request.get("request_software_version_no")
        else:
            current = device.get(DEVICE_VERSION.get(type_, "-") + "_version_no")
        if force or (current is not None and int(newest.split("-")[0]) > int(current)):
            images.append((type_, newest, os.listdir(os.path.join(root, type_, newest))[0]))
    text = "%d update(s) for %s (%s)." % (len(images), code, env) if images else "%s (%s) is up to date." % (code, env)
    answer = ET.Element("update_request", id=row["id"], response_text=text)
    ET.SubElement(answer, "update_response_status", code="OK", text=text, valid="1")
    for type_, version, file_name in images:
        block = ET.SubElement(answer, "update_response_images")
        ET.SubElement(block, "update_image", id=str(1 + every.index(os.path.join(root, type_, version))),
                      version_no=version.split("-")[0], file_name=file_name, path="/".join((code, env, type_, version)),
                      update_required="1" if version.endswith("-required") else "0")
        ET.SubElement(block, "update_image_type", code=type_)
        ET.SubElement(block, "ftp_account", host="127.0.0.1", username=FTP_USER, password=FTP_PASSWORD)
    return answer


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body, ctype="text/xml"):
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        m = re.fullmatch(r"/device_key/download/(\d+)", self.path)
        with LOCK:
            key = find("device_key", m.group(1)) if m else None
            order = key and find("order", key["order_id"])
        if key is None or order["confirmed"] != "1":
            return self.reply(404, b"No confirmed key.", "text/plain")
        content = "GARRALIA270KEY id=%s device_id=%s type=%s start=%s end=%s\n" % (
            key["id"], key["device_id"], key["device_key_type_id"], key.get("calibration_start", ""), key.get("calibration_end", ""))
        self.reply(200, content.encode(), "application/octet-stream")

    def do_POST(self):
        m = re.fullmatch(r"/(\w+)/(lookup|save)", self.path)
        if not m or m.group(1) not in STORE:
            return self.reply(404, b"<response><status code=\"ERROR\" message=\"Unknown path.\"/></response>")
        posted = parse(self)
        table, action = m.groups()
        with LOCK:
            if table == "update_request":
                rows, message, data = [], "", [update_request(posted)]
            else:
                rows, message = lookup(table, posted) if action == "lookup" else save(table, posted)
                data = [ET.Element(table, {f: v for f, v in r.items() if f != "document"}) for r in rows]
        response = ET.Element("response")
        ET.SubElement(response, "status", code="ERROR" if message else "OK", message=message)
        ET.SubElement(ET.SubElement(response, "output"), "data").extend(data)
        self.reply(200, ET.tostring(response))

    def log_message(self, format, *args):
        sys.stderr.write("%s\n" % (format % args))


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()

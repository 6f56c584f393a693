"""Stand-in helper (not a server): points FenroNo's user settings at a stand-in server.

Under Mono the program keeps its user settings (Properties.Settings) in
  ~/.local/share/ChefExpert/FenroNo.exe_Url_<sha1 of the exe's file:// URL>/user.config
($XDG_DATA_HOME instead of ~/.local/share when set). set_setting() writes one setting there,
keeping the others, as the program's own Settings.Default.Save() would.
"""
import hashlib
import os
import xml.etree.ElementTree as ET

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
DEFAULT_EXE = os.path.join(ROOT, "src", "bin", "Debug", "net48", "FenroNo.exe")
SECTION = "FenroNo.Properties.Settings"
SYSTEM = "System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"


def user_config_path(exe=DEFAULT_EXE):
    exe = os.path.abspath(exe)
    url = "file://" + exe
    digest = hashlib.sha1(url.encode("utf-8")).hexdigest()
    base = os.environ.get("XDG_DATA_HOME") or os.path.join(os.path.expanduser("~"), ".local", "share")
    return os.path.join(base, "ChefExpert", os.path.basename(exe) + "_Url_" + digest, "user.config")


def set_setting(name, value, exe=DEFAULT_EXE):
    path = user_config_path(exe)
    if os.path.exists(path):
        tree = ET.parse(path)
        config = tree.getroot()
    else:
        config = ET.Element("configuration")
        tree = ET.ElementTree(config)
    sections = config.find("configSections")
    if sections is None:
        sections = ET.Element("configSections")
        config.insert(0, sections)
    group = sections.find("sectionGroup[@name='userSettings']")
    if group is None:
        group = ET.SubElement(sections, "sectionGroup", name="userSettings",
                              type="System.Configuration.UserSettingsGroup, " + SYSTEM)
    if group.find("section[@name='%s']" % SECTION) is None:
        ET.SubElement(group, "section", name=SECTION, type="System.Configuration.ClientSettingsSection, " + SYSTEM,
                      allowExeDefinition="MachineToLocalUser", requirePermission="false")
    user = config.find("userSettings")
    if user is None:
        user = ET.SubElement(config, "userSettings")
    settings = user.find(SECTION)
    if settings is None:
        settings = ET.SubElement(user, SECTION)
    setting = settings.find("setting[@name='%s']" % name)
    if setting is None:
        setting = ET.SubElement(settings, "setting", name=name, serializeAs="String")
        ET.SubElement(setting, "value")
    setting.find("value").text = value
    os.makedirs(os.path.dirname(path), exist_ok=True)
    tree.write(path, encoding="utf-8", xml_declaration=True)
    return path

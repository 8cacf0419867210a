#!/usr/bin/env python3
"""Writes the sample databases of the program into this folder (data/).

Layouts: shared/specs/DATAFORMATS.md. The byte table of src/lib/Decrypt.cs is the identity
table, so text is stored as it is. The Bibles are the public-domain King James Version (KJV) and
World English Bible (WEB). Every database is a demo edition (the 'Z' marker) except the full
edition ASV Bible, which stays locked: no key is made for it.
Run: python3 data/make_samples.py
"""
import os, struct, zlib

OUT = os.path.dirname(os.path.abspath(__file__))
KEY = b"SAMPLE-DATABASE-KEY-FIELD-000000000"  # 35 bytes, the header's MatchingSyek
assert len(KEY) == 35

SHORT = ("Gen Exo Lev Num Deu Jos Jdg Rut 1Sa 2Sa 1Ki 2Ki 1Ch 2Ch Ezr Neh Est Job Psa Pro Ecc Son "
         "Isa Jer Lam Eze Dan Hos Joe Amo Oba Jon Mic Nah Hab Zep Hag Zec Mal Mat Mar Luk Joh Act "
         "Rom 1Co 2Co Gal Eph Phi Col 1Th 2Th 1Ti 2Ti Tit Phm Heb Jas 1Pe 2Pe 1Jo 2Jo 3Jo Jud Rev").split()
FULL = ("Genesis,Exodus,Leviticus,Numbers,Deuteronomy,Joshua,Judges,Ruth,1 Samuel,2 Samuel,1 Kings,"
        "2 Kings,1 Chronicles,2 Chronicles,Ezra,Nehemiah,Esther,Job,Psalms,Proverbs,Ecclesiastes,"
        "Song of Solomon,Isaiah,Jeremiah,Lamentations,Ezekiel,Daniel,Hosea,Joel,Amos,Obadiah,Jonah,"
        "Micah,Nahum,Habakkuk,Zephaniah,Haggai,Zechariah,Malachi,Matthew,Mark,Luke,John,Acts,Romans,"
        "1 Corinthians,2 Corinthians,Galatians,Ephesians,Philippians,Colossians,1 Thessalonians,"
        "2 Thessalonians,1 Timothy,2 Timothy,Titus,Philemon,Hebrews,James,1 Peter,2 Peter,1 John,"
        "2 John,3 John,Jude,Revelation").split(",")
assert len(SHORT) == 66 and len(FULL) == 66
MARK = 40  # the one book (0-based index) a demo Bible loads

KJV_MARK = [[
    "The beginning of the gospel of Jesus Christ, the Son of God;",
    "As it is written in the prophets, Behold, I send my messenger before thy face, which shall prepare thy way before thee.",
    "The voice of one crying in the wilderness, Prepare ye the way of the Lord, make his paths straight.",
    "John did baptize in the wilderness, and preach the baptism of repentance for the remission of sins.",
    "And there went out unto him all the land of Judaea, and they of Jerusalem, and were all baptized of him in the river of Jordan, confessing their sins.",
    "And John was clothed with camel's hair, and with a girdle of a skin about his loins; and he did eat locusts and wild honey;",
    "And preached, saying, There cometh one mightier than I after me, the latchet of whose shoes I am not worthy to stoop down and unloose.",
    "I indeed have baptized you with water: but he shall baptize you with the Holy Ghost.",
    "And it came to pass in those days, that Jesus came from Nazareth of Galilee, and was baptized of John in Jordan.",
    "And straightway coming up out of the water, he saw the heavens opened, and the Spirit like a dove descending upon him:",
    "And there came a voice from heaven, saying, Thou art my beloved Son, in whom I am well pleased.",
    "And immediately the spirit driveth him into the wilderness.",
    "And he was there in the wilderness forty days, tempted of Satan; and was with the wild beasts; and the angels ministered unto him.",
    "Now after that John was put in prison, Jesus came into Galilee, preaching the gospel of the kingdom of God,",
    "And saying, The time is fulfilled, and the kingdom of God is at hand: repent ye, and believe the gospel.",
    "Now as he walked by the sea of Galilee, he saw Simon and Andrew his brother casting a net into the sea: for they were fishers.",
    "And Jesus said unto them, Come ye after me, and I will make you to become fishers of men.",
    "And straightway they forsook their nets, and followed him.",
], [
    "And again he entered into Capernaum after some days; and it was noised that he was in the house.",
    "And straightway many were gathered together, insomuch that there was no room to receive them, no, not so much as about the door: and he preached the word unto them.",
    "And they come unto him, bringing one sick of the palsy, which was borne of four.",
    "And when they could not come nigh unto him for the press, they uncovered the roof where he was: and when they had broken it up, they let down the bed wherein the sick of the palsy lay.",
    "When Jesus saw their faith, he said unto the sick of the palsy, Son, thy sins be forgiven thee.",
], [
    "And he entered again into the synagogue; and there was a man there which had a withered hand.",
    "And they watched him, whether he would heal him on the sabbath day; that they might accuse him.",
    "And he saith unto the man which had the withered hand, Stand forth.",
]]

WEB_MARK = [[
    "The beginning of the Good News of Jesus Christ, the Son of God.",
    "As it is written in the prophets, \"Behold, I send my messenger before your face, who will prepare your way before you:",
    "the voice of one crying in the wilderness, 'Make ready the way of the Lord! Make his paths straight!'\"",
    "John came baptizing in the wilderness and preaching the baptism of repentance for forgiveness of sins.",
    "All the country of Judea and all those of Jerusalem went out to him. They were baptized by him in the Jordan river, confessing their sins.",
    "John was clothed with camel's hair and a leather belt around his waist. He ate locusts and wild honey.",
    "He preached, saying, \"After me comes he who is mightier than I, the thong of whose sandals I am not worthy to stoop down and loosen.",
    "I baptized you in water, but he will baptize you in the Holy Spirit.\"",
    "In those days, Jesus came from Nazareth of Galilee, and was baptized by John in the Jordan.",
    "Immediately coming up from the water, he saw the heavens parting, and the Spirit descending on him like a dove.",
    "A voice came out of the sky, \"You are my beloved Son, in whom I am well pleased.\"",
], [
    "When he entered again into Capernaum after some days, it was heard that he was at home.",
    "Immediately many were gathered together, so that there was no more room, not even around the door; and he spoke the word to them.",
    "Four people came, carrying a paralytic to him.",
]]

ASV = {0: [[
    "In the beginning God created the heavens and the earth.",
    "And the earth was waste and void; and darkness was upon the face of the deep: and the Spirit of God moved upon the face of the waters.",
    "And God said, Let there be light: and there was light.",
]], 42: [[
    "In the beginning was the Word, and the Word was with God, and the Word was God.",
    "The same was in the beginning with God.",
]]}


def enc(data):
    # The inverse of Decrypt.decrypt; the identity table leaves the bytes as they are.
    return bytes(data)


def placeholder(book):
    return [["%s: not in this sample." % FULL[book]]]


def bible(fname, name, prefix, demo, books):
    """ASCII type (1): a 256-entry search index. books maps a 0-based book to its chapters."""
    texts = [books.get(b) or placeholder(b) for b in range(66)]
    h = bytearray(b"*2" + (b"Z" if demo else b"N") + b"0" + KEY)
    h += name.encode("ascii") + b"#" + prefix.encode("ascii") + b";1!="
    first, last = {}, {}
    for b, chs in enumerate(texts):
        for c, vs in enumerate(chs):
            for v, t in enumerate(vs):
                for ch in set(t.lower()):
                    first.setdefault(ord(ch), (b, c, v))
                    last[ord(ch)] = (b, c, v)
    index = bytearray(8 * 256)
    for o, (b, c, v) in first.items():
        index[8 * o:8 * o + 8] = bytes([0, 0, b, c, v]) + bytes(last[o])
    h += index
    h += ",".join(SHORT).encode() + b"%" + ",".join(FULL).encode() + b"^" + b"\0\0\0\0"
    books_t, chaps, ptrs, data = bytearray(), bytearray(), bytearray(), bytearray()
    crow = vrow = 0
    for chs in texts:
        books_t += struct.pack("<ii", len(chs), crow)
        crow += len(chs)
        for vs in chs:
            chaps += struct.pack("<ii", len(vs), vrow)
            vrow += len(vs)
            for t in vs:
                ptrs += struct.pack("<i", len(data))
                data += enc(t.encode("ascii"))
    write(fname, h + books_t + chaps + ptrs + data)


def be3(x):
    return bytes([(x >> 16) & 255, (x >> 8) & 255, x & 255])


def commentary(fname, name, recs):
    """recs: (book, start chapter, start verse, end chapter, end verse, text), 1-based."""
    recs = sorted(recs, key=lambda r: r[0])
    h = bytearray(b"$" + name.encode("utf-8") + b"#" + bytes([1, 90]) + b"0" + KEY + b"\0")
    book_off = len(h) + 9
    bcv_off = book_off + 67 * 3
    content, records = bytearray(), bytearray()
    index = b"".join(be3(7 * sum(1 for r in recs if r[0] < bk)) for bk in range(1, 68))
    for (bk, sc, sv, ec, ev, t) in recs:
        records += bytes([sc, sv, ec, ev]) + be3(len(content))
        tb = enc(t.encode("utf-8"))
        content += struct.pack(">H", len(tb)) + tb
    h += be3(book_off) + be3(bcv_off) + be3(bcv_off + len(records))
    write(fname, h + index + records + content)


def dictionary(fname, title, cats, entries, picture):
    """entries: (headword, translation, explanation, category), sorted by headword."""
    tb = title.encode("utf-8")
    assert len(tb) % 2 == 0
    h = bytearray(b"#" + bytes([1, 1]) + b"0" + KEY + struct.pack("<i", len(tb) // 2) + tb)
    h += struct.pack(">H", len(cats))
    for c in cats:
        h += bytes([len(c)]) + c.encode("utf-8")
    word, subject, img = picture
    gfx = bytearray([1]) + struct.pack("<H", word) + bytes([len(entries[word][0])]) + entries[word][0].encode()
    gfx += bytes([len(subject)]) + subject.encode() + struct.pack("<i", len(img)) + img
    master = bytearray(struct.pack("<h", len(entries)))
    body_start = len(h) + len(gfx) + 2 + sum(1 + len(e[0]) + 4 for e in entries)
    bodies = bytearray()
    for (w, tr, ex, cat) in entries:
        master += bytes([len(w)]) + enc(w.encode()) + struct.pack("<i", body_start + len(bodies))
        trb, exb = enc(tr.encode("utf-8")), enc(ex.encode("utf-8"))
        bodies += bytes([len(trb)]) + trb + struct.pack("<h", len(exb)) + exb
    firsts = [0] * 4 + [next((i for i, e in enumerate(entries) if e[0][0].upper() >= chr(65 + p)), len(entries))
                        for p in range(26)]
    trailer = bytearray([30]) + b"".join(struct.pack("<h", f) for f in firsts) + bytes([len(cats)])
    for ci in range(len(cats)):
        members = [i for i, e in enumerate(entries) if e[3] == ci]
        trailer += struct.pack("<h", len(members)) + b"".join(struct.pack("<h", m) for m in members)
    write(fname, h + gfx + master + bodies + trailer)


def calendar(fname, title, days, toc):
    h = bytearray(b"\x7e" + title.encode("utf-8") + b"\x5e" + bytes([1, 0]) + b"Z" + KEY + bytes([0x7F]))
    for dn in ["Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun"]:
        h += struct.pack(">H", len(dn)) + dn.encode()
    h += b"\0U" + struct.pack(">H", 2026) + bytes([1, 1]) + b"D" + struct.pack(">H", len(days))
    for t in days:
        tb = enc(t.encode("utf-8"))
        h += struct.pack(">H", len(tb)) + tb + struct.pack(">I", 0)
    h += struct.pack(">H", len(toc))
    for (layer, nm, ref) in toc:
        h += bytes([layer, len(nm)]) + nm.encode("utf-8") + struct.pack(">H", ref)
    write(fname, h)


def imagetext(fname, name, entries, images=()):
    """entries: (layer, title, text)."""
    nb = enc(name.encode("utf-8"))
    assert 0x5E not in nb
    h = bytearray(b"\x40" + nb + b"\x5e" + b"Z" + b"0" + bytes([1]) + KEY)
    h += bytes([max(e[0] for e in entries), 1]) + struct.pack(">H", len(images))
    for im in images:
        h += struct.pack(">I", len(im)) + im
    h += struct.pack(">H", len(entries))
    content = bytearray()
    for (layer, title, text) in entries:
        tb = enc(title.encode("utf-8"))
        h += struct.pack(">I", len(content)) + bytes([layer, len(tb)]) + tb
        xb = enc(text.encode("utf-8"))
        content += struct.pack(">I", len(xb)) + xb + struct.pack(">I", 0)
    write(fname, h + content)


def png(width, height, rgb):
    """A plain one-colour picture (placeholder art)."""
    row = b"\0" + bytes(rgb) * width
    chunk = lambda t, d: struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(row * height)) + chunk(b"IEND", b""))


def write(fname, data):
    with open(os.path.join(OUT, fname), "wb") as f:
        f.write(bytes(data))


if __name__ == "__main__":
    bible("kjvidxbib.dat", "KJV Demo", "KJV", True, {MARK: KJV_MARK})
    bible("webidxbib.dat", "WEB Demo", "WEB", True, {MARK: WEB_MARK})
    bible("asvidxbib.dat", "ASV", "ASV", False, ASV)
    commentary("notescomment.dat", "Study Notes Demo", [
        (41, 1, 1, 1, 3, "(a)The gospel opens with the prophets: compare <T v='23:40:3'>Isa 40:3</T>; its voice is John's, <T v='41:1:4'>Mark 1:4</T>."),
        (41, 1, 4, 1, 8, "(b)John's baptism of repentance prepares the way; see <T v='40:3:11'>Mat 3:11</T>."),
        (41, 1, 9, 1, 11, "(1)The voice from heaven: <T v='19:2:7'>Psa 2:7</T>."),
        (41, 2, 1, 2, 5, "(c)Four friends bring the sick man through the roof."),
    ])
    dictionary("wordsdict.dat", "Words Demo", ["[PLACE]", "[THING]"], [
        ("Water", "water", "Used for washing and in baptism. <bb v='41 1:8'/>Mark 1:8<bb/>", 1),
        ("Wilderness", "desert", "A dry, thinly peopled land, where John preached. <bb v='41 1:4'/>Mark 1:4<bb/>", 0),
        ("Wine", "wine", "The fruit of the vine; compare <ref v='0'/>Water<ref/>", 1),
        ("Word", "word", "A spoken message; in John the Word is Christ.", 1),
    ], (1, "The wilderness of Judaea", png(120, 80, (200, 180, 120))))
    calendar("plancal.dat", "Mark Plan Demo", [
        "Day 1: read <bb v='41 1:1'/>Mark 1:1<bb/> to 1:8.\r\nThen pray.",
        "Day 2: read <bb v='41 1:9'/>Mark 1:9<bb/> to 1:18.",
        "Day 3: read <bb v='41 2:1'/>Mark 2:1<bb/> to 2:5.",
    ], [(0, "Week 1", 0), (1, "Day 1", 0), (1, "Day 2", 1), (1, "Day 3", 2)])
    imagetext("intro.dat", "Introductions Demo", [
        (0, "Mark", "The shortest gospel.\r\nIt begins with <bb v='41 1:1'/>Mark 1:1<bb/>."),
        (1, "Outline", "Chapter 1: John and the baptism of Jesus.\r\nChapter 2: Capernaum."),
        (0, "John", "The gospel of the Word.")])
    imagetext("person.dat", "Persons Demo", [
        (0, "John the Baptist", "He preached in the wilderness. <bb v='41 1:4'/>Mark 1:4<bb/>"),
        (0, "Simon", "A fisher of Galilee, called by Jesus. <bb v='41 1:16'/>Mark 1:16<bb/>")])
    imagetext("articles.dat", "Articles Demo", [
        (0, "Baptism", "Washing with water as a sign of repentance."),
        (0, "Repentance", "A turning of the mind and life back to God.")])
    imagetext("map.dat", "Maps Demo", [
        (0, "Galilee", "The sea of Galilee. <IMG v='#0'>Galilee</IMG>"),
        (0, "Judaea", "The land around Jerusalem.")], [png(160, 120, (120, 170, 220))])
    imagetext("tables.dat", "Tables Demo", [
        (0, "Weights", "Talent, mina, shekel."),
        (0, "Measures", "Cubit, span, handbreadth.")])
    imagetext("mmlj.dat", "Others Demo", [
        (0, "Reading guide", "Read one chapter a day."),
        (0, "Prayer", "Pray before you read.")])
